/*
 * Scatters sample prefabs at random points across every Terrain in the scene. Start records each
 * terrain's width, length and corner position as truncated integers. It then starts Spawn, which
 * places all dirt samples first, then rocks, then duds, one per frame. PlaceObject picks a terrain
 * and an integer X and Z inside it, places the prefab at the sampled surface height, and sets the
 * Sample type on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SampleScatter : MonoBehaviour {

    public GameObject scatterObject;
    public Terrain[] terrain;
    public int dirtCount;
    public int rockCount;
    public int dudCount;

    /// <summary>
    /// When this is set, posMax[i] takes each terrain's height.
    /// </summary>
    public bool posMaxIsTerrainHeight;
    public int numberOfPlacedObjects = 0;
    public int[] posMin;
    public int[] posMax;
    public int[] terrainWidth;
    public int[] terrainLength;
    public int[] terrainPosX;
    public int[] terrainPosZ;

    void Start()
    {
        terrain = FindObjectsOfType<Terrain>();
        posMin = new int[terrain.Length];
        posMax = new int[terrain.Length];
        terrainWidth = new int[terrain.Length];
        terrainLength = new int[terrain.Length];
        terrainPosX = new int[terrain.Length];
        terrainPosZ = new int[terrain.Length];

        for(int i = 0; i < terrain.Length; i++)
        {
            terrainWidth[i] = (int)terrain[i].terrainData.size.x;
            terrainLength[i] = (int)terrain[i].terrainData.size.z;
            terrainPosX[i] = (int)terrain[i].transform.position.x;
            terrainPosZ[i] = (int)terrain[i].transform.position.z;

            if (posMaxIsTerrainHeight)
            {
                posMax[i] = (int)terrain[i].terrainData.size.y;
            }
        }

        StartCoroutine(Spawn());
    }



    IEnumerator Spawn()
    {
        //spawn dirts
        for (int i = 0; i < dirtCount; i++)
        {
            PlaceObject(0);
            // Yielding after each placement spreads the instantiation over frames. With 50 dirt,
            // 30 rock and 20 dud samples, spawning takes 100 frames.
            yield return null;
        }
        //spawn rocks
        for (int i = 0; i < rockCount; i++)
        {
            PlaceObject(1);
            yield return null;
        }
        //spawn duds
        for (int i = 0; i < dudCount; i++)
        {
            PlaceObject(2);
            yield return null;
        }
    }

    void PlaceObject(int type)
    {
        // With the integer overload, the index runs from 0 to terrain.Length - 1. Because the
        // maximum is exclusive, X runs from terrainPosX to terrainPosX + width - 1. For example, a
        // terrain at x = -500 with width 1000 gives -500 to 499.
        int whichTerrain = Random.RandomRange(0, terrain.Length);

        int randomPosX = Random.Range(terrainPosX[whichTerrain], terrainPosX[whichTerrain] + (terrainWidth[whichTerrain]));
        int randomPosZ = Random.Range(terrainPosZ[whichTerrain], terrainPosZ[whichTerrain] + (terrainLength[whichTerrain]));

        // The sampled height is used directly as the world Y, at whole-unit X and Z.
        float terrainHeight = terrain[whichTerrain].SampleHeight(new Vector3(randomPosX, 0, randomPosZ));
        GameObject go;
        go = Instantiate(scatterObject, new Vector3(randomPosX, terrainHeight, randomPosZ), Quaternion.identity);
        // The type is set right after Instantiate, before the Sample's Start and Update run, so
        // its points are rolled for this type. The prefab needs a Sample on itself or on a child.
        // Type 0 is dirt, 1 is rock and 2 is dud.
        Sample sample = go.GetComponentInChildren<Sample>();
        switch (type)
        {
            case 0:
                sample.type = Sample.SampleType.dirt;
                break;
            case 1:
                sample.type = Sample.SampleType.rock;
                break;
            case 2:
                sample.type = Sample.SampleType.dud;
                break;
        }
       
        numberOfPlacedObjects += 1;
    }

}
