/*
 * Represents one playable map region. It holds its dice count and owning faction index, reads
 * turn, selection and faction data from GameController, and colours its mesh and border each
 * frame. Player clicks go through OnMouseDown. Clicking one of the player's own areas that can
 * attack selects it and marks its enemy neighbours Attackable. Clicking an Attackable area makes
 * the selected area attack it. Attack passes both areas to FightManager.StartFight, and
 * TakenOverBy and LostFight change the dice counts.
 */
using System.Linq;
using UnityEngine;

public class AreaScript : MonoBehaviour
{
    public int Dice;

    public int FactionIndex;

    public bool Selected
    {
        get
        {
            return GameController.I.Selected == this;
        }
    }

    public bool Attackable
    {
        get;
        set;
    }

    public bool Hover
    {
        get;
        set;
    }

    public bool Fighting
    {
        get;
        set;
    }

    public bool IsPlayer
    {
        get
        {
            return GameController.PlayerFaction == FactionIndex;
        }
    }

    public bool MyTurn
    {
        get
        {
            return GameController.I.Turn == FactionIndex;
        }
    }

    public bool CanAttack
    {
        get
        {
            // An area may attack only while FightManager is available, on its faction's turn, with
            // at least 2 dice, and with at least one neighbour owned by another faction.
            return FightManager.I.Available && this.Dice > 1 && MyTurn && this.Connections.Any(connection => connection.FactionIndex != FactionIndex);
        }
    }

    public Faction Faction
    {
        get
        {
            // Returns null when there is no controller or the index falls outside the Factions
            // array; FactionColor then falls back to white.
            return (GameController.I == null || FactionIndex < 0 || FactionIndex >= GameController.I.Factions.Length) ? null : GameController.I.Factions[FactionIndex];
        }
    }

    public Color FactionColor
    {
        // Areas set up with NoMesh take the camera's background colour.
        get { return noMesh ? Camera.main.backgroundColor : (Faction == null) ? Color.white : Faction.Color; }
    }

    private MeshRenderer meshRenderer;

    private LineRenderer lineRenderer;

    private bool noMesh;

    public AreaScript[] Connections;

    public AreaScript[] AttackableConnections
    {
        get
        {
            return Connections.Where(connection => connection.FactionIndex != FactionIndex).ToArray();
        }
    }

    private void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();

        lineRenderer = GetComponentInChildren<LineRenderer>();
    }

    private void Update()
    {
        // BorderUpdate also runs only here, so an area without a MeshRenderer never has its border
        // recoloured.
        if (meshRenderer != null)
        {
            meshRenderer.material.color = this.FactionColor;

            BorderUpdate();
        }
    }

    public void Setup(HexArea area)
    {
        Dice = area.Dice;
        FactionIndex = area.Faction;
        gameObject.name = area.Name;
        noMesh = area.NoMesh;
    }

    /// <summary>
    /// The winner moves all but one die into this area and keeps one. Example: an attacker with 5
    /// dice is left with 1, and this area gets 4.
    /// </summary>
    public void TakenOverBy(AreaScript area)
    {
        FactionIndex = area.FactionIndex;

        Dice = area.Dice - 1;

        area.Dice = 1;
    }

    public void LostFight()
    {
        Dice = 1;
    }

    public void Attack(AreaScript area)
    {
        if (!Connections.Contains(area))
        {
            return;
        }

        if (!CanAttack)
        {
            return;
        }

        // A selected attacker is toggled off first; this clears Selected and the Attackable marks
        // on its neighbours before the fight starts.
        if (Selected)
        {
            Select();
        }

        FightManager.I.StartFight(this, area);
    }

    /// <summary>
    /// Later checks override earlier ones. Selected or Attackable turns the border black, Hover
    /// darkens the current colour to 80%, and Fighting forces black. A black border stays black
    /// under Hover.
    /// </summary>
    private void BorderUpdate()
    {
        float darkenRate = 0.8f;

        Color targetColor = FactionColor;

        if (Selected)
        {
            targetColor = Color.black;
        }
        else
        {
            if (Attackable)
            {
                targetColor = Color.black;
            }
        }

        if (Hover)
        {
            targetColor = new Color(targetColor.r * darkenRate, targetColor.g * darkenRate, targetColor.b * darkenRate, 1f);
        }

        if (Fighting)
        {
            targetColor = Color.black;
        }

        lineRenderer.material.color = targetColor;
    }

    private void Select()
    {
        if (!CanAttack)
        {
            return;
        }

        // The previously selected area is toggled off through its own Select call, which also
        // clears the Attackable marks on its neighbours.
        if (!Selected)
        {
            if (GameController.I.Selected != null)
            {
                GameController.I.Selected.Select();
            }

            GameController.I.Selected = this;

            foreach (AreaScript area in AttackableConnections)
            {
                area.Attackable = true;
            }
        }
        else
        {
            GameController.I.Selected = null;

            // Clearing covers all Connections, including neighbours no longer owned by another
            // faction.
            foreach (AreaScript area in Connections)
            {
                area.Attackable = false;
            }
        }
    }

    private void AttackedTarget()
    {
        if (!Attackable)
        {
            return;
        }

        // Within this class, Attackable is set only by Select on the selected area's neighbours,
        // so Selected is expected to be non-null here.
        GameController.I.Selected.Attack(this);
    }

    private void OnMouseEnter()
    {
        if (!IsPlayer || !CanAttack)
        {
            return;
        }

        SoundPlayer.Hover();
    }

    private void OnMouseOver()
    {
        if (!IsPlayer || !CanAttack)
        {
            return;
        }

        Hover = true;
    }

    private void OnMouseExit()
    {
        Hover = false;
    }

    private void OnMouseDown()
    {
        SoundPlayer.Click();

        // A click on a marked target attacks it. Otherwise the click selects or deselects one of
        // the player's own areas.
        if (Attackable)
        {
            AttackedTarget();
        }
        else
        {
            if (IsPlayer && CanAttack)
            {
                Select();
            }
        }
    }
}
