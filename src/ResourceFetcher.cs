/*
 * Loads assets by path from the Resources folders. Numbered assets use the number as the file
 * name, so FetchDice(3) loads "Sprites/Dice/3", and a missing asset yields null from
 * Resources.Load.
 */
using UnityEngine;

public class ResourceFetcher {
    public static Sprite FetchDice(int number){
        return Resources.Load<Sprite>("Sprites/Dice/"+number);
    }

    public static GameObject FetchDicePrefab(int number){
        return Resources.Load<GameObject>("Models/Dice/"+number);
    }
    
    public static Sprite FetchStructure(int number){
        return Resources.Load<Sprite>("Sprites/Structures/"+number);
    }

    public static GameObject FetchStructurePrefab(int number){
        return Resources.Load<GameObject>("Models/Structures/"+number);
    }

    public static Font FetchFont(){
        return Resources.Load<Font>("Fonts/AldotheApache");
    }

    public static Material FetchAreaMaterial(){
        return Resources.Load<Material>("Textures/Materials/AreaMaterial");
    }
}
