/*
 * Creates one NewGameButton per file in the Maps folder, laid out in a grid of Columns buttons per
 * row.
 */
using UnityEngine;
using System.IO;

public class NewGameSpawner : MonoBehaviour
{
    public GameObject NewGameButton;
    public float Width = 2, Height = 1;
    public int Columns = 5;

    // Use this for initialization
    void Start()
    {
        string[] paths = Directory.GetFiles("Maps/");

        for (int i = 0; i < paths.Length; i++)
        {
            // Row-major grid: with 5 columns, file 7 lands in column 2, row 1, at offset (2 *
            // Width, -Height).
            var newButton = (GameObject)Instantiate(NewGameButton, transform.position + new Vector3(i % Columns * Width, i / Columns * -Height, 0), Quaternion.identity);
            var newGameButton = newButton.GetComponent<NewGameButton>();
            newGameButton.Setup(paths[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
