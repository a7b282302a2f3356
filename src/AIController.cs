/*
 * Drives the computer-controlled factions. It does nothing on the player's turn or after game
 * over. Otherwise, at most once per AIDelay seconds, it picks one attack from the areas that can
 * attack, or ends the turn when no attack is made.
 */
using UnityEngine;
using System.Linq;

public class AIController : MonoBehaviour
{
    public float AIDelay = 0.1f;

    public float FailChance = 0.18f;

    private float UpdateTime;

    private void Start()
    {
    }

    private void Update()
    {
        UpdateAI();
    }

    private void UpdateAI()
    {
        if (GameController.I.PlayerTurn || GameController.I.GameOver)
        {
            return;
        }

        if (Time.time < UpdateTime)
        {
            return;
        }

        UpdateTime = Time.time + AIDelay;

        // Areas with the most dice are tried first, because the sort key is the negated dice
        // count.
        var attackableAreas = GameController.I.Areas.Where(area => area.CanAttack).OrderBy(area => -area.Dice);

        foreach (var area in attackableAreas)
        {
            AreaScript[] connections = area.AttackableConnections;

            if (connections.Length < 1)
            {
                continue;
            }

            // A target counts if it has fewer dice than the attacker, or any target counts once
            // the attacker has 8 or more dice; other targets map to -1. Example: an attacker with
            // 4 dice against neighbours with 2, 5 and 3 gives a max of 3.
            int maxConnectionDice = connections.Max(connection => connection.Dice < area.Dice || area.Dice >= 8 ? connection.Dice : -1);

            foreach (var connection in connections)
            {
                // Each matching target gets its own roll. Random.value above FailChance (0.18 by
                // default) commits the attack; a failed roll moves on to the next target or area.
                if (connection.Dice == maxConnectionDice && Random.value > FailChance)
                {
                    area.Attack(connection);
                    // Only one attack is made per update. The next attempt waits for the delay and
                    // for CanAttack, which checks that FightManager is available.
                    return;
                }
            }
        }

        // Reached when no attack was made on this pass, including when every roll failed.
        GameController.I.EndTurn();
    }
}
