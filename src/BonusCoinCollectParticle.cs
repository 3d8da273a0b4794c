/*
 * Animates a pooled coin that idles and then flies in an arc to a collect point, telling its
 * spawner when it arrives. Init must run before StartCollectAnimation, because the flight reads
 * the spawner and collect point that Init stores.
 */
using System;
using System.Collections;
using UnityEngine;

public class BonusCoinCollectParticle : MonoBehaviour
{
    private Transform collectPoint;

    public float collectDuration = 1f;

    public float yParabolicOffset = 1f;

    private Coroutine coroutineAnimationCollected;

    private BonusCoinCollectSpawner spawner;

    public int coinValue;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Init(BonusCoinCollectSpawner spawner, Transform collectPoint, int coinValue)
    {
        this.spawner = spawner;
        this.collectPoint = collectPoint;
        this.coinValue = coinValue;

        // A random speed between 1 and 4 and a random start phase in the Idle state keep
        // neighbouring coins out of step.
        animator.speed = UnityEngine.Random.Range(1f, 4f);
        animator.Play("Idle", 0, UnityEngine.Random.Range(0f, 1f));
    }

    public void StartCollectAnimation()
    {
        // If a flight is already running, the coin is first reported as collected. That flight
        // then stops and a new one starts from the current position.
        if (coroutineAnimationCollected != null)
        {
            spawner.OnCoinCollected(this);
            StopCoroutine(coroutineAnimationCollected);
            coroutineAnimationCollected = null;
        }

        coroutineAnimationCollected = StartCoroutine(Coroutine_CollectedAnimation());
    }

    private IEnumerator Coroutine_CollectedAnimation()
    {
        float timer = 0;
        Vector3 origin = transform.position;
        // The offset is drawn once per flight from -yParabolicOffset to +yParabolicOffset, so a
        // coin may arc up or dip down. With the default of 1, a draw of -0.5 dips half a unit at
        // mid-flight.
        var parabolicOffset = UnityEngine.Random.Range(-yParabolicOffset, yParabolicOffset);

        while (Mathf.Abs(Vector3.Distance(collectPoint.position, transform.position)) >= .1f)
        {
            timer += Time.deltaTime / collectDuration;
            if (timer > 1f)
            {
                timer = 1f;
            }

            var height = Mathf.Sin(Mathf.PI * timer) * parabolicOffset;

            transform.position = Vector3.Lerp(origin, collectPoint.position, timer) + Vector3.up * height;

            yield return null;
        }

        transform.position = collectPoint.position;

        spawner.OnCoinCollected(this);
        coroutineAnimationCollected = null;
    }
}
