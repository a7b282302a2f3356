/*
 * Menu button that, on click, builds a random hex map, stores it in GameController with a random
 * player faction and a time-stamped save path, then loads the Game scene. Update eases the
 * button's scale toward a hover size set by the mouse enter and exit handlers. GenerateGameInfo
 * grows each area cell by cell from a shared frontier, so every area after the first starts beside
 * an already placed cell.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class GenerateGameButton : MonoBehaviour {
    /// <summary>
    /// Fraction of the remaining scale gap closed per second; at 60 fps with 5, each frame covers
    /// about 8% of what is left, giving an eased approach.
    /// </summary>
    public float LerpTime = 5;
    public float HoverScale = 1.1f;

    private Vector3 originalScale, targetScale;
    bool hover;

    // Use this for initialization
    void Start()
    {
        originalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        targetScale = originalScale * (hover ? HoverScale : 1f);
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, LerpTime * Time.deltaTime);
    }

    void OnMouseDown()
    {
        SoundPlayer.Click();

        var newGame = GenerateGameInfo();
        GameController.LoadedGame = newGame;
        // Integer Range excludes its maximum, so this picks an index from 0 to Factions.Length -
        // 1.
        GameController.PlayerFaction = Random.Range(0, newGame.Factions.Length);

        // Date and time fields are joined unpadded with spaces, giving a name shaped like
        // "Saves/Generated Y M D h m s.dw".
        GameController.SaveLocation = "Saves/" + newGame.MapName + " " + DateTime.Now.Year + " " + DateTime.Now.Month + " " + DateTime.Now.Day + " " + DateTime.Now.Hour + " " + DateTime.Now.Minute + " " + DateTime.Now.Second + ".dw";

        LevelChanger.LoadScene("Game");
    }

    void OnMouseEnter()
    {
        hover = true;
        SoundPlayer.Hover();
    }

    void OnMouseExit()
    {
        hover = false;
    }

    // Generates a new game
    GameInfo GenerateGameInfo()
    {
        const string mapName = "Generated";

        // Shuffled so that which colour each faction index carries differs on every generation.
        var factions = new[]
        {
            new Faction("Light Blue", new Color(179 / 255f, 255 / 255f, 254 / 255f), 0),
            new Faction("Orange", new Color(255 / 255f, 127 / 255f, 1 / 255f), 0),
            new Faction("Purple", new Color(179 / 255f, 127 / 255f, 254 / 255f), 0),
            new Faction("Yellow", new Color(255 / 255f, 255 / 255f, 1 / 255f), 0),
            new Faction("Dark Green", new Color(0 / 255f, 147 / 255f, 2 / 255f), 0),
            new Faction("Pink", new Color(255 / 255f, 127 / 255f, 254 / 255f), 0),
            new Faction("Light Green", new Color(179 / 255f, 255 / 255f, 1 / 255f), 0)
        }.OrderBy(faction => UnityEngine.Random.value).ToArray();

        // Between 15 and 19 areas, since the integer maximum is exclusive.
        var areas = new HexArea[Random.Range(15, 20)];
        // Frontier of free cells bordering any placed cell, seeded with the origin; a cell can
        // appear several times, making cells that border more placed cells likelier picks.
        var initialNeighbours = new List<HexPosition>();

        initialNeighbours.Add(new HexPosition(0, 0));

        var unavailableNeighbours = new List<HexPosition>();

        for (int i = 0; i < areas.Length; i++)
        {
            var faction = Random.Range(0, factions.Length);
            for (int j = 0; j < factions.Length; j++)
            {
                // Takes the lowest faction index no area holds yet, so the first seven areas get
                // one faction each and later areas keep the random pick.
                if (areas.All(area => area == null || area.Faction != j))
                {
                    faction = j;
                    break;
                }
            }
            var name = GenerateName();
            var size = Random.Range(2, 9);
            var tiles = Random.Range(15, 20);
            var positions = new List<HexPosition>();
            
            if (initialNeighbours.Count < 1)
                break;

            var shuffledStart = initialNeighbours.OrderBy(pos => UnityEngine.Random.value).ToArray();

            // After the first area this cell borders an earlier area, so the areas form one
            // connected map.
            var root = shuffledStart[0];
            var availableNeighbours = new List<HexPosition>();

            positions.Add(root);
            unavailableNeighbours.Add(root);
            // Removes every copy, since duplicates may have been added from several placed
            // neighbours.
            initialNeighbours.RemoveAll(neighbour => neighbour == root);
            // initialNeighbours is the shared frontier for seeding later areas;
            // availableNeighbours only grows the current one, so areas stay contiguous.
            availableNeighbours.AddRange(root.Neighbours.Where(neighbour => unavailableNeighbours.All(n2 => neighbour != n2)));
            initialNeighbours.AddRange(root.Neighbours.Where(neighbour => unavailableNeighbours.All(n2 => neighbour != n2)));

            for (int j = 1; j < tiles; j++)
            {
                if (availableNeighbours.Count < 1)
                    break;

                var shuffled = availableNeighbours.OrderBy(pos => UnityEngine.Random.value).ToArray();
                 // Randomly add one
                positions.Add(shuffled[0]);
                unavailableNeighbours.Add(shuffled[0]);
                availableNeighbours.RemoveAll(neighbour => neighbour == shuffled[0]);
                // Also taken off the shared frontier so a later area cannot be seeded on it.
                initialNeighbours.RemoveAll(neighbour => neighbour == shuffled[0]);
                availableNeighbours.AddRange(shuffled[0].Neighbours.Where(neighbour => unavailableNeighbours.All(n2 => neighbour != n2)));
                initialNeighbours.AddRange(shuffled[0].Neighbours.Where(neighbour => unavailableNeighbours.All(n2 => neighbour != n2)));
            }
            areas[i] = new HexArea(positions.ToArray(), name, size, faction, false);
        }

        return new GameInfo(mapName, factions, areas, 0, new Bridge[0], 0);
    }

    string GenerateName()
    {
        return string.Empty;
    }
}
