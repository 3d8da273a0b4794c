/*
 * Picks a random target position from a list of point nodes and sends it through an injected
 * movement signal. The canMove flag is set true in OnEnable and false in OnDisable, and its
 * subscription starts the search coroutine whenever it turns true. Each search waits recoverySpeed
 * seconds, then draws a node at least minDistance away and fires the signal with it.
 */
using Fentaza.Dreamscapes.Environment;
using UniRx;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenject;

public class AI_AutoPatrol : MonoBehaviour
{
    [SerializeField] private GameObject _gameObject;
    private List<Vector3> pointNodes = new List<Vector3>();
    private System.Random rnd = new System.Random();
    [SerializeField] float recoverySpeed;
    [SerializeField] float minDistance;
    private BoolReactiveProperty canMove = new BoolReactiveProperty(false);

    [Inject]
    private SignalPlayerMovement signalPlayerMovement;

    private void Awake()
    {
        // Falls back to this component's own object when none is assigned, so SearchNewPos always
        // has an object whose activeSelf it can check.
        if(_gameObject == null)
        {
            _gameObject = this.gameObject;
        }
    }

    private void OnEnable()
    {
        canMove.Value = true;
    }

    private void Start()
    {
        // UniRx pushes the current value on subscribe, and OnEnable has already set it true, so
        // subscribing here starts the first search.
        canMove.Subscribe((enableToMove) => {
            if (enableToMove)
            {
                StartCoroutine(TrySearchNewPos());
            }
            else
            {
                StopCoroutine(TrySearchNewPos());
            }
        });
    }

    private void OnDisable()
    {
        canMove.Value = false;
    }

    private Vector3 SearchRandomPosition()
    {
        pointNodes.OrderBy(item => rnd.Next(pointNodes.Count));

        // With one node or none there is nothing to choose between, so the object's own position
        // comes back instead.
        if(pointNodes.Count > 1)
        {
            return pointNodes[UnityEngine.Random.RandomRange(0, pointNodes.Count)];
        }else
        {
            return this.transform.position;
        }

    }

    private float getNextDistance(Vector3 targetMovePos)
    {
        return Vector3.Distance(this.transform.position, targetMovePos);
    }

    public void SearchNewPos()
    {
        if(_gameObject.activeSelf)
        {
            StartCoroutine(TrySearchNewPos());
        }
    }

    IEnumerator TrySearchNewPos()
    {
        yield return new WaitForSeconds(recoverySpeed);

        // Checked after the wait, so disabling the component during the delay stops this search
        // before any signal is fired.
        if(!canMove.Value)
        {
            yield break;
        }

        Vector3 newPos = this.transform.position;
        // Redraws until a node is at least minDistance away. With one node or none the condition
        // is false, so the loop runs once.
        do
        {
            newPos = SearchRandomPosition();
        } while (pointNodes.Count > 1 && getNextDistance(newPos) < minDistance);

        signalPlayerMovement.Fire(newPos);
    }
}
