/*
 * A grid decoration that plays a directional particle trail while gliding to a new cell. It turns
 * the trail to face the target before moving and stops it a short delay after arrival.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentaza.Dreamscapes;
using System.Collections;
using Zenject;

public class Lotus : GridDecoration
{
  WaitForSeconds waitLotusEffect;
  public ParticleSystem lotusMoveEffect;
  public Transform lotusMoveTransform;
  public float lotusDelayDisable = 0.2f;
  public float offset = 0.2f;

  private void Start()
  {
    lotusMoveEffect.gameObject.SetActive(false);
    // The wait is built once from lotusDelayDisable, so changing that field after Start has no
    // effect.
    waitLotusEffect = new WaitForSeconds(lotusDelayDisable);
  }

  private void RotateParticle(Vector3 targetPosition)
  {
    var main = lotusMoveEffect.main;
    var startRotation = main.startRotation;
    var diff = targetPosition - transform.position;
    // Move angle in degrees; for example, a target straight above gives 90. eulerAngles turns
    // negative angles such as -135 into 225 before they are converted to radians for the particle
    // start rotation.
    var z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
    var angleResult = Quaternion.AngleAxis(z, Vector3.forward);
    float rotateParticleAngle = angleResult.eulerAngles.z * Mathf.Deg2Rad;
    main.startRotation = rotateParticleAngle;
    lotusMoveTransform.rotation = angleResult;
    Vector3 ofSpawn = Vector3.zero;
    ofSpawn.x = -Mathf.Cos(rotateParticleAngle) * offset;
    ofSpawn.y = -Mathf.Sin(rotateParticleAngle) * offset;
  }

  public override void MoveToTargetPosition(Vector3 targetPosition)
  {
    RotateParticle(targetPosition);
    lotusMoveEffect.gameObject.SetActive(true);
    lotusMoveEffect.Play();
    base.MoveToTargetPosition(targetPosition);
  }

  protected override IEnumerator Coroutine_MoveToPosition(Vector3 targetPosition)
  {
    // Waits for the base glide to finish, then for the delay, before stopping the trail.
    yield return base.Coroutine_MoveToPosition(targetPosition);
    yield return waitLotusEffect;
    lotusMoveEffect.Stop();
  }
}
