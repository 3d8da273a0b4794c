/*
 * Test harness for one Slate cutscene. Awake clones the assigned cutscene, logs its event names
 * and loads each actor listed in the clone's CutsceneActorData under container. Update then maps
 * input to playback: Space binds actors to groups and plays, P pauses, S skips a section, and a
 * left click resumes a paused cutscene; the static CinematicsEvent click also pauses. Actor array
 * slots and CutsceneActorData entries share indices.
 */
using System;
using Slate;
using UnityEngine.SceneManagement;
using Action = System.Action;

#region Associations

using UnityEngine;

#endregion

public class TestSlateCinematic : MonoBehaviour
{       

     public Transform container;

     public Cutscene          cutscene;
     private Cutscene         _cutscene;   
     
     private GameObject[]      actor;
     
     private string[] eventName;
     
     private string path = "TestVeltavel/";

     private void OnEnable()
     {
          // The static event outlives this object, so the handler is removed again in OnDisable.
          CinematicsEvent.OnClickedEvent += PauseOnCinematicClicked;
     }

     private void OnDisable()
     {
          CinematicsEvent.OnClickedEvent -= PauseOnCinematicClicked;
     }

     private void PauseOnCinematicClicked()
     {
          _cutscene.Pause();
          Debug.Log("----- Pause");
     }

     private void Awake()
    {   
         // Instantiate on a component clones its whole GameObject and returns the copy's Cutscene,
         // so playback never touches the assigned reference.
         _cutscene = Instantiate(cutscene);

         
            if (_cutscene!= null)
            {       
                eventName = new string[_cutscene.GetDefinedEventNames().Length];

                for (int i = 0; i < _cutscene.GetDefinedEventNames().Length; i++)
                {
                            eventName[i] = _cutscene.GetDefinedEventNames()[i];
                            Debug.Log("----- " + eventName[i] );
                }
                
                // CutsceneActorData is read from the clone, so it must be on the cutscene object
                // itself.
                int totalActor = _cutscene.GetComponent<CutsceneActorData>().cutsceneActorData.Count;

                actor = new GameObject[totalActor];

                

                for (int i = 0; i < totalActor; i++)
                {   
                    var cutsceneDataInResource = _cutscene.GetComponent<CutsceneActorData>().cutsceneActorData[i].actorNameInResources;
                    // The actor path is path plus actorNameInResources, so entry "Hero" would load
                    // "TestVeltavel/Hero".
                    var actorInResources = path + cutsceneDataInResource;
                    
                        actor[i] =
                            Instantiate(Resources.Load(actorInResources, typeof(GameObject)) as GameObject, container);
                }
            }

            
    }  
     
    private void Update()
    {
        
        if(Input.GetKeyDown(KeyCode.P))
        { 
            _cutscene.Pause();
        }
        
        else if(Input.GetKeyDown(KeyCode.Space))
        {
           

            if (_cutscene!= null)
            {
                // Entry i's groupName is bound to the actor[i] loaded in Awake, so both loops rely
                // on the same list order.
                int totalActorData = _cutscene.GetComponent<CutsceneActorData>().cutsceneActorData.Count;

                for (var i = 0; i < totalActorData; i++)
                {
                    var actorName = _cutscene.GetComponent<CutsceneActorData>().cutsceneActorData[i].groupName;
                    _cutscene.SetGroupActorOfName(actorName, actor[i]);
                }  
                
                // Played is the completion callback and only logs.
                _cutscene.Play(Played);
            }
        }
        
        else if (Input.GetKeyDown(KeyCode.S))
        {
            _cutscene.SkipCurrentSection();
            Debug.Log("----- Skip");
        }
        
        else if (Input.GetMouseButtonDown(0))
        {
            // A click acts only while the cutscene is paused. The current section is skipped
            // before Resume, so the click also advances the cutscene.
            if (_cutscene.isPaused)
            {
                Debug.Log("----- Resume");
                _cutscene.SkipCurrentSection();
                _cutscene.Resume();
            }
        }
        
        else if(Input.GetKeyDown(

  KeyCode.A))
        {
        }
        
    } 
    
    private void Done()           
    {
        Debug.Log("Done");
    }  

    private void Played()
    {
        Debug.Log("Finished");
    }
    
    private void OnDestroy()
    {
    }

    private void ScreenFadeHandler(Color color)
    {
        Debug.Log("----- ScreenFade");
    }
}
