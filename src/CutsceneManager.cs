/*
 * Debug driver for Slate cutscenes. Awake instantiates every prefab named in the sibling
 * CutsceneDatabase under cutsceneContainer, and Update maps keys to them. A, S and D play entries
 * 0, 1 and 2 and destroy each one after it finishes, while Space walks all cutscenes and binds
 * each affected actor to the group that shares its name. Array slots follow the database list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Slate;
using UnityEngine;

public class CutsceneManager : MonoBehaviour
{
    public Transform           cutsceneContainer;

    private GameObject[]       _cutscenePrefab;  
    
    private List<GameObject>    actors;
    
    private int                totalCutscene;
    
    private string resourcePath = "TestVeltavel/";
    
    public bool            playOnAwake;

    private void Awake()
    {

        // CutsceneDatabase must sit on the same GameObject, and its list length fixes the array
        // size.
        totalCutscene = gameObject.GetComponent<CutsceneDatabase>().cutsceneName.Count;
        Debug.Log("----- total cutscene : " + totalCutscene);

        _cutscenePrefab = new GameObject[totalCutscene];
        
        for(int i = 0; i < totalCutscene; i++)
        {
            var cutscenePrefabInResource = gameObject.GetComponent<CutsceneDatabase>().cutsceneName[i];
            // The load path is resourcePath plus the listed name, so an entry "Intro" loads
            // "TestVeltavel/Intro".
            _cutscenePrefab[i] =
                Instantiate(Resources.Load(resourcePath+cutscenePrefabInResource, typeof(GameObject)) as GameObject, cutsceneContainer);
        }
    }

    private void Start()
    {  
    }  

    private void Update()
    {   
        if (_cutscenePrefab!= null)
        {
            // The else-if chain handles at most one key per frame, checking A first.
            if(Input.GetKeyDown(KeyCode.A))
            {  
                _cutscenePrefab[0].GetComponent<Cutscene>().Play(() =>
                {
                    // This runs as Play's completion callback, so the instance is removed only
                    // after the cutscene ends.
                    DestroyCutscene(0);
                });
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {   
                    _cutscenePrefab[1].GetComponent<Cutscene>().Play(() =>
                    {
                        
                        DestroyCutscene(1);
                        
                    });
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                _cutscenePrefab[2].GetComponent<Cutscene>().Play(() =>
                {
                    DestroyCutscene(2);

                });
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                if (_cutscenePrefab!= null)
                {
                    for (int s = 0; s < totalCutscene; s++)
                    {
                        // The actor list is captured once per cutscene, and each actor is passed
                        // along with its own name as the group name.
                        actors = _cutscenePrefab[s].GetComponent<Cutscene>().GetAffectedActors().ToList();
                        
                        string actorName;
                        
                            for(int i = 0; i <_cutscenePrefab[s].GetComponent<Cutscene>().GetAffectedActors().Count(); i++)
                            {    

                                actorName = actors[i].name;
                                _cutscenePrefab[s].GetComponent<Cutscene>().SetGroupActorOfName(actorName, actors[i]);
                            }
                        

                    }
                }
                
                
            }
        } 
    }

    

    private void DestroyCutscene(int index)
    {     
        // Destruction is deferred by 0.1 seconds rather than happening at once.
        Destroy(_cutscenePrefab[index], 0.1f);
        Debug.Log("Destroyed Cutscene");

    }
}
