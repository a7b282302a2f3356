/*
 * Builds Unity objects for areas of hexagons. GenerateArea merges the hexes into one mesh centred
 * on the average of their WorldX and WorldY, then adds a black outline and a trigger collider; the
 * editor and game builders add their own components and a label on top of it. BorderVertices walks
 * corners shared between hexes to produce the outline points, which feed both the LineRenderer and
 * the collider, while SelectionIndicator uses only the outline.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MeshGenerator {
    public static SelectionIndicator SelectionIndicator(HexPosition[] hexpos){
        // The outline keeps world coordinates and has no parent, so it sits over the given hexes.
        GameObject go = BorderObject(BorderVertices(hexpos));
        SelectionIndicator script = go.AddComponent<SelectionIndicator>();
        return script;
    }

    /// <summary>
    /// The label goes on the hex whose centre is nearest the area's centre. nearestDist starts
    /// at MaxValue and keeps the smaller distance.
    /// </summary>
    public static EditorTile GenerateEditorTile(HexArea area){
        GameObject go = GenerateArea(area.HexPositions);
        EditorTile tile = go.AddComponent<EditorTile>();
        tile.Setup(area);

        MeshRenderer rend = go.GetComponent<MeshRenderer>();
        Vector3 origin = go.transform.position;
        Vector3 nearest = origin;
        float nearestDist = float.MaxValue;
        foreach(HexPosition hp in area.HexPositions){
            Vector3 pos = hp.WorldPosition;
            float dist = Vector3.Distance(pos, origin);
            // Using > rather than >= means a tie goes to the later hex in the array.
            if(dist > nearestDist){
                continue;
            }
            else{
                nearestDist = dist;
                nearest = pos;
            }
        }

        GameObject textObject = new GameObject("Text");
        textObject.transform.position = nearest;
        TextMesh textMesh = textObject.AddComponent<TextMesh>();
        MeshRenderer textRenderer = textMesh.GetComponent<MeshRenderer>();
        textRenderer.sortingOrder = rend.sortingOrder + 1;
        textObject.transform.parent = go.transform;
        textMesh.alignment = TextAlignment.Center;
        textMesh.anchor = TextAnchor.MiddleCenter;
        // The text is rendered at size 72 and then scaled by 0.05, so its on-screen size depends
        // on both values.
        textMesh.fontSize = 72;
        textMesh.transform.localScale *= 0.05f;
        textMesh.color = Color.black;

        return tile;
    }

    public static AreaScript GenerateGameArea(HexArea area){
        GameObject go = GenerateArea(area.HexPositions);
        AreaScript script = go.AddComponent<AreaScript>();
        script.Setup(area);

        Vector3 origin = go.transform.position;
        Vector3 nearest = origin;
        float nearestDist = float.MaxValue;
        foreach(HexPosition hp in area.HexPositions){
            Vector3 pos = hp.WorldPosition;
            float dist = Vector3.Distance(pos, origin);
            // Same nearest-hex search as the editor tile, with ties again going to the later hex.
            if(dist > nearestDist){
                continue;
            }
            else{
                nearestDist = dist;
                nearest = pos;
            }
        }

        GameObject structureObject = new GameObject("Structure", typeof(StructureIndicator3d));
        structureObject.transform.position = nearest;
        structureObject.transform.parent = go.transform;

        GameObject textObject = new GameObject("Text", typeof(TextMesh));
        // The structure marker sits on that hex and the text 0.75 units below it, and both are
        // children so they move with the area.
        textObject.transform.position = nearest + new Vector3(0, -0.75f, 0);
        textObject.transform.parent = go.transform;
        AreaTextMesh textMesh = textObject.AddComponent<AreaTextMesh>();
        textMesh.Setup(area);

        return script;
    }

    public static GameObject GenerateArea(HexPosition[] hexagons){
        // Vertices are stored relative to this centre because the object is placed at it. An empty
        // array makes Average throw.
        float xAve = hexagons.Average(hex => hex.WorldX);
        float yAve = hexagons.Average(hex => hex.WorldY);
        Vector3 center = new Vector3(xAve, yAve, 0);
        Vector3[] vertices = new Vector3[hexagons.Length * 6];
        int[] triangles = new int[hexagons.Length * 12];
        
        for(int hn = 0; hn < hexagons.Length; hn++){
            Vector3[] hexVertices = hexagons[hn].WorldVertices; // each hexagon has 6 vertices. 
            int v = hn * 6;
            for(int vn = 0; vn < hexVertices.Length; vn++){
                vertices[v+vn] = hexVertices[vn] - center;
             }
             // Four triangles fan over a hexagon's six corners, (0,1,5), (5,1,4), (1,2,4) and
             // (3,4,2), offset by v so each hex indexes its own vertices. This relies on
             // WorldVertices listing the corners in order around the hex.
             int[] hexTriangles = new int[]{
                 0 + v,
                 1 + v,
                 5 + v,
                 5 + v,
                 1 + v,
                 4 + v,
                 1 + v,
                 2 + v,
                 4 + v,
                 3 + v,
                 4 + v,
                 2 + v, 
             };
             // The offset is reused for triangles, where each hex owns 12 entries: for hex 2 the
             // vertices start at 12 and its triangle entries at 24.
             v = hn * 12;
             for(int vn = 0; vn < hexTriangles.Length; vn++){
                 triangles[v + vn] = hexTriangles[vn];
             }
         }
 
         GameObject go = new GameObject("HexArea");
         go.transform.position = center;
         Mesh mesh = new Mesh
         {
                vertices = vertices,
                triangles = triangles
         };
         mesh.RecalculateNormals();
         mesh.RecalculateBounds();
         
         MeshFilter filter = go.AddComponent<MeshFilter>();
         MeshRenderer rend = go.AddComponent<MeshRenderer>();
         filter.mesh = mesh;
         Material mat = MakeMaterial(Color.white);
         rend.material = mat;

         Vector3[] borderVertices = BorderVertices(hexagons);
         GameObject borderObject = BorderObject(borderVertices);
         borderObject.transform.parent = go.transform;

         PolygonCollider2D col = go.AddComponent<PolygonCollider2D>();
         col.isTrigger = true;
         Vector2[] colPoints = new Vector2[borderVertices.Length];
         for(int i = 0; i < colPoints.Length; i++){
             // Collider points are local to the area object, so the centre is subtracted and z is
             // dropped.
             colPoints[i] = new Vector2(borderVertices[i].x - center.x, borderVertices[i].y - center.y);
         }
         col.points = colPoints;
         return go;
     }
 
     static GameObject BorderObject(Vector3[] borderVertices){
         GameObject borderObject = new GameObject("Border");
         LineRenderer renderer = borderObject.AddComponent<LineRenderer>();
         renderer.material = MakeMaterial(Color.black);
         renderer.SetWidth(0.1f, 0.1f);
         renderer.SetColors(Color.black, Color.black);
         renderer.sortingOrder = 1;
         renderer.SetVertexCount(borderVertices.Length);
         // Positions are set in world space and then switched to local. A new border object sits
         // at the origin, so the coordinates keep their meaning, and once it is parented the line
         // moves with the area.
         renderer.useWorldSpace = true;
         for(int i = 0; i < borderVertices.Length; i++){
             renderer.SetPosition(i, borderVertices[i]);
         }
         renderer.useWorldSpace = false;
         return borderObject;
     }
 
     static Vector3[] BorderVertices(HexPosition[] hexagons){
         List<Vector3> borderVertices = new List<Vector3>();
         
         // The walk starts at the first corner of the highest hex, and with equal heights the
         // earlier hex wins.
         int startHex = 0;
         for(int i = 1; i < hexagons.Length; i++){
             if(hexagons[i].WorldY > hexagons[startHex].WorldY){
                 startHex = i;
             }
         }
    
         Vector3[] currentVertices = hexagons[startHex].WorldVertices;
         int vertexIndex = 0;
         Vector3 startVertex = currentVertices[vertexIndex];
         Vector3 currentVertex = startVertex;
         // At most six corners per hex plus one are visited, which bounds the walk if it never
         // returns to the start. When it does return, the start corner appears both first and
         // last.
         for(int n = 0; n < (hexagons.Length * 6) + 1; n++){
             borderVertices.Add(currentVertex);
 
             if(n > 0 && CloseEnough(currentVertex, startVertex)){
                 break;
             }
 
             // At each corner, the first hex other than the current one that shares it becomes
             // current, and the walk continues from that hex's matching corner before stepping to
             // the next index.
             for(int i = 0; i < hexagons.Length; i++){
                 if(i == startHex){
                     continue;
                 }
 
                 bool foundNextHex = false;
                 Vector3[] hexVertices = hexagons[i].WorldVertices;
                 for(int j = 0; j < hexVertices.Length; j++){
                     if(CloseEnough(hexVertices[j], currentVertex)){
                         startHex = i;
                         currentVertices = hexVertices;
                         vertexIndex = j;
                         currentVertex = currentVertices[vertexIndex];
                         foundNextHex = true;
                         break;
                     }
                 }
                 if(foundNextHex){
                     break;
                 }
             }
             vertexIndex = (vertexIndex + 1) % currentVertices.Length;
             currentVertex = currentVertices[vertexIndex];
         }
         return borderVertices.ToArray();
     }
 
     static bool CloseEnough(Vector3 a, Vector3 b){
         // Only x and y are compared, each within 0.005, so (1.000, 2.000) and (1.004, 1.997)
         // count as the same corner.
         return Mathf.Abs(a.x-b.x) < 0.005f && Mathf.Abs(a.y-b.y) < 0.005f;
     }

    public static Material MakeMaterial(Color matColor)
    {
        // Building a new Material from the loaded one gives each caller its own copy, so setting
        // its colour leaves the shared asset unchanged.
        Material mat = new Material(ResourceFetcher.FetchAreaMaterial());
        mat.color = matColor;
        return mat;
    }
}
