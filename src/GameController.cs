/*
 * Single shared controller that builds the board from the static LoadedGame, which is set before
 * the scene loads. It spawns the area objects, draws bridge lines, works out which areas connect,
 * and adds a turn indicator and label for each faction. It then tracks whose turn it is and
 * computes each faction's resources as its largest connected group. After a turn change it writes
 * the game back to SaveLocation, or deletes that save once the game is over or the player has
 * lost.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class GameController : MonoBehaviour
{

	/// <summary>
	/// ContinueButton sets these statics before loading the game scene; because they are static,
	/// they carry across the scene change.
	/// </summary>
	public static string SaveLocation;
	public static int PlayerFaction = 2;
	public static GameInfo LoadedGame;
	public static GameController I;

	public Faction[] Factions { get; private set; }

	public int Turn { get; private set; }

	public Bridge[] Bridges { get; private set; }

	public List<AreaScript> Areas { get; private set; }

	public AreaScript Selected { get; set; }

	public bool PlayerTurn {
		get {
			return PlayerFaction == Turn;
		}
	}

	/// <summary>
	/// True when every area has the first area's faction; an empty area list also counts as game
	/// over.
	/// </summary>
	public bool GameOver {
		get {
			return Areas.All((AreaScript area) => {
				return area.FactionIndex == Areas[0].FactionIndex;
			});
		}
	}

	/// <summary>
	/// Also true when there are no areas.
	/// </summary>
	public bool PlayerDead {
		get {
			return Areas.All((AreaScript area) => {
				return area.FactionIndex != PlayerFaction;
			});
		}
	}

	void Start ()
	{
		if (I == null) {
			I = this;
			Areas = new List<AreaScript> ();
			Spawn ();
		} else if (I != this) {
			Destroy(gameObject);
		}
	}

	void Spawn()
	{
		if (LoadedGame == null) {
			// avoid nullpointer exception
			return;
		}

		Factions = LoadedGame.Factions;
		Turn = LoadedGame.Turn;
		Bridges = LoadedGame.Bridges;

		foreach (var hexArea in LoadedGame.Areas) {
			Areas.Add (MeshGenerator.GenerateGameArea (hexArea));
		}

		foreach (var bridge in Bridges) {
			// Bridges that point outside the area list are skipped, both here and when connections
			// are built.
			if (bridge.To < 0 || bridge.From < 0 || bridge.To >= Areas.Count || bridge.From >= Areas.Count) {
				continue;
			}
			GameObject lineGameObject = new GameObject ("Line");
			LineRenderer line = lineGameObject.AddComponent<LineRenderer> ();
			line.useWorldSpace = true;
			line.SetVertexCount (2);
			line.SetPosition (0, Areas [bridge.From].transform.position + new Vector3 (0, 0, 10));
			line.SetPosition (1, Areas [bridge.To].transform.position + new Vector3 (0, 0, 10));
			line.SetWidth (0.2f, 0.2f);
			line.SetColors (Color.black, Color.black);
			line.material = MeshGenerator.MakeMaterial (Color.black);
		}

		// Assigns connections for all areas.
		for (int i = 0; i < Areas.Count; i++) {
			List<AreaScript> connections = new List<AreaScript> ();
			foreach (var bridge in Bridges) {
				if (bridge.From < 0 || bridge.From >= Areas.Count || bridge.To < 0 || bridge.To >= Areas.Count) {
					continue;
				}
				// Bridges work both ways: an area connects to the other end whether it is the From
				// or the To side.
				if (bridge.From == i && !connections.Contains(Areas[bridge.To])) {
					connections.Add (Areas [bridge.To]);
				}
				else if (bridge.To == i && !connections.Contains(Areas[bridge.From])) {
					connections.Add (Areas [bridge.From]);
				}
			}

			// Areas also connect when any of their hexes neighbours a hex of another area; this
			// checks every neighbour of every hex against every other area.
			foreach (var hexPosition in LoadedGame.Areas[i].HexPositions) {
				foreach (var neighbour in hexPosition.Neighbours) {
					for (int j = 0; j < LoadedGame.Areas.Length; j++) {
						if (j != i && !connections.Contains (Areas [j])) {
							if (LoadedGame.Areas [j].HexPositions.Any (hex => hex == neighbour)) {
								connections.Add (Areas [j]);
							}
						}
					}
				}
			}
				
			// The contains checks keep duplicates out of each area's connections.
			Areas [i].Connections = connections.ToArray ();
		}

		// create turn indicators
		var UICamera = GameObject.FindGameObjectWithTag ("UICamera");
		// Indicators start at a fixed offset from the UI camera, or from the world origin when
		// there is none, and step 3 units right per faction.
		Vector3 SpawnPosition = new Vector3 (-10, 7.14f, 10) + (UICamera == null ? Vector3.zero : UICamera.transform.position);
		for (int i = 0; i < Factions.Length; i++) {
			GameObject prefab = ResourceFetcher.FetchDicePrefab (1);
			GameObject spawnedDice = (GameObject)Instantiate (prefab, SpawnPosition, prefab.transform.rotation);
			var turnIndicator = spawnedDice.AddComponent<TurnIndicator> ();
			turnIndicator.Setup (i, Factions [i]);

			GameObject textGameObject = new GameObject ("Text", new System.Type[]{ typeof(TextMesh) });
			textGameObject.transform.position = SpawnPosition + new Vector3 (0f, -1f, 0f);
			var factionText = textGameObject.AddComponent<FactionText>();
			factionText.Setup (Factions [i]);

			if (UICamera != null) {
				spawnedDice.layer = UICamera.layer;
				spawnedDice.transform.parent = UICamera.transform;
				textGameObject.transform.parent = UICamera.transform;
				textGameObject.layer = UICamera.layer;
			}

			SpawnPosition += new Vector3 (3, 0, 0);
		}
	}

	void Update ()
	{

	}

	public void EndTurn(){
		FightManager.I.AssignResources (Turn);
	}

	/// <summary>
	/// Flood-fills the faction's areas through Connections and returns the size of the largest
	/// group. If A and B are connected and C stands alone, the groups have sizes 2 and 1, so the
	/// result is 2. A faction with no areas gets 0.
	/// </summary>
	public int Resources(int faction){
		List<AreaScript> factionList = Areas.Where (area => area.FactionIndex == faction).ToList ();

		int highestResources = 0;

		while (factionList.Count > 0) {
			int resources = 0;

			List<AreaScript> subList = new List<AreaScript> ();

			subList.Add (factionList [0]);
			factionList.Remove (factionList [0]);

			for (int i = 0; i < subList.Count; i++) {
				resources++;
				// An area joins a group only if it is still unclaimed and not already queued, so
				// each area is counted in exactly one group.
				foreach (var connection in subList[i].Connections.Where(connection => factionList.Contains(connection) && !subList.Contains(connection))) {
					subList.Add (connection);
					factionList.Remove (connection);
				}
			}

			if (resources > highestResources) {
				highestResources = resources;
			}
		}

		return highestResources;
	}

	public bool AssignRandomResource(int remainingResources){
		// Only areas of the current turn's faction that hold fewer than 8 dice can take another.
		var areasWithPlus = Areas.Where (area => area.FactionIndex == Turn && area.Dice < 8).ToList ();

		// When no area can take one, the leftover count is saved for this faction's next
		// assignment, and false tells FightManager to stop.
		if (areasWithPlus.Count < 1) {
			this.Factions [Turn].SavedUp += remainingResources;
			return false;
		}
			
		int randomIndex = UnityEngine.Random.Range (0, areasWithPlus.Count);
		areasWithPlus [randomIndex].Dice++;

		return true;
	}

	public void NextTurn ()
	{
		int startingTurn = Turn;

		do {
			// Skips factions that own no areas.
			Turn = (Turn + 1) % Factions.Length;
		} while(Areas.Count (area => area.FactionIndex == Turn) < 1);

		// Saves only when the turn has actually moved to another faction.
		if (Turn != startingTurn) {
			SaveGame ();
		}
	}

	/// <summary>
	/// Returns the smallest x and y over all area positions, with z 0; the area list must not be
	/// empty.
	/// </summary>
	public Vector3 MinPosition ()
	{
		return new Vector3 (
			(from area in Areas
		 		select area.transform.position.x).Min (),
			(from area in Areas
		 		select area.transform.position.y).Min ()
		);
	}

	public Vector3 MaxPosition ()
	{
		return new Vector3 (
			(from area in Areas
		 		select area.transform.position.x).Max (),
			(from area in Areas
		 		select area.transform.position.y).Max ()
		);
	}

	/// <summary>
	/// Pairs LoadedGame.Areas[i] with Areas[i] by index, keeping the loaded hex layout but the
	/// current names, dice and owners.
	/// </summary>
	public GameInfo MakeNewGameInfo ()
	{
		var areas = new HexArea[LoadedGame.Areas.Length];
		for (int i = 0; i < areas.Length; i++) {
			var loadedArea = LoadedGame.Areas [i];
			areas [i] = new HexArea (loadedArea.HexPositions, Areas [i].name, Areas [i].Dice, Areas [i].FactionIndex, loadedArea.NoMesh);
		}
		var gameInfo = new GameInfo (LoadedGame.MapName, Factions, areas, Turn, Bridges, PlayerFaction);
		return gameInfo;
	}

	public void SaveGame ()
	{
		// A finished or lost game deletes its save, so it is no longer listed under Saves.
		if (!GameOver && !PlayerDead) {
			this.MakeNewGameInfo().SaveGame (SaveLocation);
		} else {
			File.Delete(SaveLocation);
		}
	}
}
