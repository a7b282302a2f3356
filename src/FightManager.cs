/*
 * Single shared manager that plays out two timed sequences with spawned dice. In a fight, the
 * defender's dice are rolled one per tick, then the attacker's, and the sums decide whether the
 * defending area is taken over. In resource assignment, a faction's earned dice are added one per
 * tick to random owned areas before the turn passes on. Update drives both through a shared
 * UpdateTime, and Available stops a new sequence from starting while either one runs.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class FightManager : MonoBehaviour
{
	/// <summary>
	/// The first instance to run Start claims I; any later instance destroys its own object.
	/// </summary>
	public static FightManager I;
	public float UpdatePlayerTime = 0.5f;
	public float UpdateAITime = 0.1f;
	public float UpdatePlayerResultTime = 1.5f;
	public float UpdateAIResultTime = 0.5f;
	public float DiceInterval = 1.0f;

	public float ResourceTime = 0.05f;
	/// <summary>
	/// Each resource row spans x from -ResourceSide to +ResourceSide, so the defaults allow (10 * 2
	/// + 1) * 2 = 42 visible dice.
	/// </summary>
	public int ResourceSide = 10;
	public int ResouceRows = 2;

	bool PlayerFight;

	int AttackerTargetDice;
	int AttackerDice;
	int DefenderTargetDice;
	int DefenderDice;
	int AttackerSum;
	int DefenderSum;

	AreaScript AttackerArea;
	AreaScript DefenderArea;

	TextMesh AttackerSumText;
	TextMesh DefenderSumText;

	List<GameObject> Dice = new List<GameObject>();

	/// <summary>
	/// Earliest time the running sequence may advance again; fights and resource assignment share
	/// it, since only one runs at a time.
	/// </summary>
	float UpdateTime;

	public bool Available {
		get {
			return !Fighting && !AssigningResources;
		}
	}

	public bool Fighting { get; private set; }

	public bool AssigningResources { get; private set; }

	public int RemainingResources { get; private set; }

	void Start ()
	{
		if (I == null) {
			I = this;
		} else if (I != this) {
			Destroy(gameObject);
		}
	}

	void Update ()
	{
		FightUpdate ();
		ResourceUpdate ();
	}

	void ResourceUpdate()
	{
		if (!AssigningResources) {
			return;
		}

		if (Time.time < UpdateTime) {
			return;
		}

		UpdateTime = Time.time + ResourceTime;

		// The tick after the last die is placed ends assignment and advances the turn.
		if (RemainingResources < 1) {
			AssigningResources = false;
			GameController.I.NextTurn ();
			return;
		}

		// False means no owned area can take another die, and GameController has already saved the
		// leftover count, so the rest are dropped here and every die is cleared.
		bool success = GameController.I.AssignRandomResource (RemainingResources);
		if (success) {
			RemainingResources--;
			// Dice exist only for the first 42 resources (with defaults), so a die is removed only
			// once the count drops below that cap; with 50 remaining, the first eight placements
			// remove none.
			if (RemainingResources < (ResourceSide * 2 + 1) * ResouceRows) {
				SoundPlayer.Dice ();
				GameObject dice = Dice.Last ();
				Dice.Remove (dice);
				Destroy (dice);
			}
		} else {
			RemainingResources = 0;
			foreach (var die in Dice) {
				Destroy (die);
			}
			Dice.Clear ();
		}
	}

	void FightUpdate ()
	{
		if (!Fighting) {
			return;
		}

		if (Time.time < UpdateTime) {
			return;
		}

		UpdateTime = Time.time + (PlayerFight ? UpdatePlayerTime : UpdateAITime);

		// The integer Random.Range excludes its upper bound, so rolls run from 1 to 6.
		int roll = UnityEngine.Random.Range (1, 7);

		SoundPlayer.Dice ();

		// Each tick rolls one die, defender dice first and then attacker dice; one further tick
		// resolves the fight.
		if (DefenderDice < DefenderTargetDice) {
			DefenderDice++;
			DefenderSum += roll;
			if (DefenderSumText == null) {
				DefenderSumText = SpawnTextMesh ();
			}
			DefenderSumText.text = DefenderSum.ToString ();
			// The sum label sits one step beyond the newest die, to the right for the defender and
			// to the left for the attacker.
			DefenderSumText.transform.position = DiceSpawnPosition (DefenderDice + 1, 0);
			SpawnDice (DefenderDice, roll, DefenderArea, 0);
		} else if (AttackerDice < AttackerTargetDice) {
			AttackerDice++;
			AttackerSum += roll;
			if (AttackerSumText == null) {
				AttackerSumText = SpawnTextMesh ();
			}
			AttackerSumText.text = AttackerSum.ToString ();
			AttackerSumText.transform.position = DiceSpawnPosition (-(AttackerDice + 1), 0);
			SpawnDice (-AttackerDice, roll, AttackerArea);
			if (AttackerDice >= AttackerTargetDice) {
				// last roll stays a little longer
				UpdateTime = Time.time + (PlayerFight ? UpdatePlayerResultTime : UpdateAIResultTime);
			}
		} else {
			SoundPlayer.Capture ();
			// Ties go to the defender.
			bool attackerWins = AttackerSum > DefenderSum;
			if (attackerWins) {
				DefenderArea.TakenOverBy (AttackerArea);
			} else {
				AttackerArea.LostFight ();
			}

			AttackerArea.Fighting = false;
			DefenderArea.Fighting = false;

			foreach (var die in Dice) {
				Destroy (die);
			}
			Destroy (AttackerSumText.gameObject);
			Destroy (DefenderSumText.gameObject);
			AttackerSumText = null;
			DefenderSumText = null;
			Dice.Clear ();
			Fighting = false;
		}
	}

	public void StartFight (AreaScript attacker, AreaScript defender)
	{
		// Requests made while a fight or assignment is running are ignored, not queued.
		if (!Available) {
			return;
		}

		AttackerArea = attacker;
		DefenderArea = defender;
		attacker.Fighting = true;
		defender.Fighting = true;
		// Fights started by the player's faction use the slower player timings; all others use the
		// AI timings.
		PlayerFight = GameController.PlayerFaction == attacker.FactionIndex;
		Fighting = true;
		AttackerDice = 0;
		DefenderDice = 0;
		AttackerTargetDice = attacker.Dice;
		DefenderTargetDice = defender.Dice;
		AttackerSum = 0;
		DefenderSum = 0;
	}

	void SpawnDice (int x, int roll, AreaScript area, int y = 0)
	{
		Color color = Color.white;
		if (area.Faction != null) {
			color = area.Faction.Color;
		}
		SpawnDice (x, roll, color, y);
	}

	void SpawnDice (int x, int roll, Color color, int y = 0)
	{
		Vector3 position = DiceSpawnPosition (x, y);

		GameObject prefab = ResourceFetcher.FetchDicePrefab (roll);
		GameObject spawnedDice = (GameObject)Instantiate (prefab, position, prefab.transform.rotation);
		spawnedDice.layer = gameObject.layer;
		spawnedDice.transform.parent = transform;
		MeshRenderer meshRenderer = spawnedDice.GetComponent<MeshRenderer> ();
		meshRenderer.material.color = color;
		Dice.Add (spawnedDice);
	}

	/// <summary>
	/// x and y count DiceInterval steps from the manager's position.
	/// </summary>
	Vector3 DiceSpawnPosition(int x, int y = 0){
		return transform.position + new Vector3 (DiceInterval * x, y * DiceInterval, 0);
	}

	/// <summary>
	/// Builds an outlined white label and moves it onto the layer of a "UICamera"-tagged object
	/// when one exists; the caller sets its position.
	/// </summary>
	TextMesh SpawnTextMesh ()
	{
		GameObject go = new GameObject ("Text");
		go.transform.position = Vector3.zero;
		TextMesh textMesh = go.AddComponent<TextMesh> ();

		var textMeshOutline = go.AddComponent<TextMeshOutline> ();
		textMeshOutline.Size = 0.05f;

		textMesh.font = ResourceFetcher.FetchFont ();
		MeshRenderer meshRenderer = textMesh.GetComponent<MeshRenderer> ();
		meshRenderer.material = textMesh.font.material;
		textMesh.alignment = TextAlignment.Center;
		textMesh.anchor = TextAnchor.MiddleCenter;
		textMesh.fontSize = 72;
		textMesh.transform.localScale *= 0.2f;
		textMesh.color = Color.white;

		var UICamera = GameObject.FindGameObjectWithTag ("UICamera");

		if (UICamera != null) {
			textMesh.gameObject.layer = UICamera.layer;
		}

		return textMesh;
	}

	public void AssignResources(int faction){
		if (!Available) {
			return;
		}

		AssigningResources = true;

		// The faction earns its largest connected group of areas plus any amount saved up earlier,
		// and the saved amount is then reset.
		RemainingResources = GameController.I.Resources (faction);
		RemainingResources += GameController.I.Factions [faction].SavedUp;
		GameController.I.Factions [faction].SavedUp = 0;

		for (int row = 0; row < ResouceRows; row++) {
			for (int x = -ResourceSide; x <= ResourceSide; x++) {
				// Spawns at most one die per resource, row by row, up to the grid's capacity.
				if (Dice.Count >= RemainingResources) {
					break;
				}
				SpawnDice (x, UnityEngine.Random.Range (1, 7), GameController.I.Factions [faction].Color, -row);
			}
		}

		// The first placement happens one ResourceTime after this call.
		UpdateTime = Time.time + ResourceTime;
	}
}
