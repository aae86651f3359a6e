using System.Collections.Generic;
using UnityEngine;


// This Script generates a series of lines and spawns some Game Objects along them to create a motif for the level
// similar to tron of something like that
public class MapGanerator : MonoBehaviour
{

    /// <summary>
    /// Integer grid point: a is x and b is z, scaled by mapSizeMultipler when placed.
    /// </summary>
    class Pair
    {
        public int a;
        public int b;
        
        public Pair(int a, int b)
        {
            this.a = a;
            this.b = b;
        }
    }
    
    
    public GameObject rechargingStation; // Place holder
    public GameObject[] props; // Prefabs that you want to randomly place in the environment
    public Color c1 = Color.yellow; // Color of lines one side
    public Color c2 = Color.red; // Color of lines other side
    public int mapSize = 100; // The size of the map
    public float mapSizeMultipler = .2f; // A ratio by which the map size points need to be multiplied for the lines to fit together
    public int lines = 10; // The amount of lines that need to be made on the map
    public int amountofProps = 20; // The amount of props that need to be randomly placed along the lines

    // Called when the script instance is loaded
    void Awake()
    {
        // One point array and one LineRenderer object per line, matched by index.
        Pair[][] lineSets = new Pair[lines][];
        GameObject[] generatedLines = new GameObject[lines];

        // Sets up  and generate the line set, the GameObject and the Line Renderer for each
        for (int i = 0; i < generatedLines.Length; i++)
        {
            lineSets[i] = generateLine();

            generatedLines[i] = new GameObject();
            generatedLines[i].transform.parent = this.gameObject.transform; // Sets the parent for the render
            LineRenderer line = generatedLines[i].AddComponent<LineRenderer>(); // Adds
            // Shader.Find looks the shader up by name at runtime.
            line.material = new Material(Shader.Find("Particles/Additive"));
            line.widthMultiplier = 0.2f;
            // One vertex per point, including the start and the clamped end.
            line.positionCount = lineSets[i].Length;
            
            // Both alpha keys are 1, so lines are opaque and only the color runs from c1 to c2
            // along the length.
            float alpha = 1.0f;
            Gradient gradient = new Gradient();
            gradient.SetKeys( new GradientColorKey[] { new GradientColorKey(c1, 0.0f), new GradientColorKey(c2, 1.0f) },
                new GradientAlphaKey[] { new GradientAlphaKey(alpha, 0.0f), new GradientAlphaKey(alpha, 1.0f) } );
            line.colorGradient = gradient;
            
            for (int j = 0; j < lineSets[i].Length; j++)
            {
                // Defaults map the 0..100 grid onto 0..20 world units.
                line.SetPosition(j, new Vector3(lineSets[i][j].a * mapSizeMultipler, 0, lineSets[i][j].b * mapSizeMultipler));
            }
        }

        // Sets up a region for the props to be spawned and decides randomly what line they'll go on
        for (int i =0; i< amountofProps; i++)
        {
            Pair[] selectedLine = lineSets[Random.Range(0, generatedLines.Length)];
            // The int overload excludes the max, so indices run 1 to Length-2. A line with only
            // two points gets index 1, its end point.
            Pair point = selectedLine[Random.Range(1, selectedLine.Length - 1)]; // Removed the first and last elements so they don't clip the edges
            // y 0.3 lifts props above the lines at y 0.
            Vector3 clipLocation = new Vector3(point.a * mapSizeMultipler, 0.3f, point.b * mapSizeMultipler);
            Quaternion clipRotation = new Quaternion();
            // Decides randomly what way the prop should be facing on the line
            if (Random.value > 0.5)
                clipRotation = Quaternion.LookRotation(Vector3.forward);
            else
                clipRotation = Quaternion.LookRotation(Vector3.right);
            
            // Adds the Game Object with the corresponding transform
            Instantiate(props[Random.Range(0, props.Length)], clipLocation, clipRotation);
        }        
        
        
    }

    // Generates a series of lines probabilistically on an axis by which the level will be spawned
    // That means based on Random values the "pen" will either go down, left or right in small increments
    // Always tries avoiding going back the way it came and duplicating by having flipping values and keeping track of the last move
    private Pair[] generateLine()
    {
        // Lists used to put the points in to avoid having to track the size of the list
        List<Pair> line = new List<Pair>();
        
        bool shouldAxis = Random.value > 0.5; // Decided the direction of the line dependent on the Axis while the Increment of the line dependent on the Direction
        // In the switch, 0 moves +z and 2 moves +x, so a line starting on the x=0 edge heads +x
        // and one on the z=0 edge heads +z.
        int direction = shouldAxis ? 2 : 0; // Used to decide the direction of increments, 0 - forward, 1 - diagonal right , 2 - right, 3 - up right,  4 - up, 5 - best left, 6 - left, 7 - down left
        bool end = false; // Dictates the end of the loop

        // The int overload gives 1 to 97, independent of mapSize.
        Pair startingPoint = shouldAxis ? new Pair(0, Random.Range(1, 98)) : new Pair(Random.Range(1, 98), 0); // Selects a random point to start on one edge of the mapSize
        line.Add(startingPoint);
        int x = startingPoint.a;
        int z = startingPoint.b;

        // Loop that only ends when this line reaches one of the bounderies
        while (!end)
        {
            // Decides the distance of an increment at a time
            int dist = Random.Range(2, 20);
            // Mapping: 0 +z, 1 +x+z, 2 +x, 3 +x-z, 4 -z, 5 -x-z, 6 -x, 7 -x+z.
            switch (direction)
            {
                case 0:
                    z += dist;
                    break;
                case 1:
                    z += dist;
                    x += dist;
                    break;
                case 2:
                    x += dist;
                    break;
                case 3:
                    x += dist;
                    z -= dist;
                    break;
                case 4:
                    z -= dist;
                    break;
                case 5:
                    x -= dist;
                    z -= dist;
                    break;
                case 6:
                    x -= dist;
                    break;
                case 7:
                    x -= dist;
                    z += dist;
                    break;
            }
            // Checks if we have reached a boundary IE. are we even with a point on one axis and the line or farther away for the other axis
            // If so then we end the loop and the line
            end = x >= mapSize || x <= 0 || z >= mapSize || z <= 0; 
            // The crossing point is still added, clamped onto the 0..100 square, e.g. x 104
            // becomes 100.
            line.Add(new Pair(Mathf.Clamp(x, 0, 100), Mathf.Clamp(z, 0, 100))); // Moves based on x and y.
            // Turns one index, 45 degrees, per step; the next two lines wrap 8 to 0 and -1 to 7.
            direction = Random.value > 0.5 ? direction - 1 : direction + 1; // Decide randomly to which way should the increment bend
            direction = direction <= 7 ? direction : 0; // Taking into account the possiblity of reaching 7 and 0 as limites
            direction = direction >= 0 ? direction : 7;
            print(x + ", " + z);
            
        }
        
        
        return line.ToArray(); // Returm a simple array from this list
    }
    
    // Called once per frame
    void Update()
    {

    }

    /// <summary>
    /// width and height are half extents: the quad spans -width..width and -height..height at z
    /// 0.01, built from triangles 0,1,2 and 0,2,3.
    /// </summary>
    private Mesh CreateMesh(float width, float height)
    {
        Mesh m = new Mesh();
        m.name = "ScriptedMesh";
        m.vertices = new Vector3[] {
            new Vector3(-width, -height, 0.01f),
            new Vector3(width, -height, 0.01f),
            new Vector3(width, height, 0.01f),
            new Vector3(-width, height, 0.01f)
        };
        m.uv = new Vector2[] {
            new Vector2 (0, 0),
            new Vector2 (0, 1),
            new Vector2(1, 1),
            new Vector2 (1, 0)
        };
        m.triangles = new int[] { 0, 1, 2, 0, 2, 3};
        m.RecalculateNormals();
     
        return m;
    }
}
