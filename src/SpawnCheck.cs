/*
 * Removes a freshly spawned object if it lands on a "Damage" collider within its first 0.2
 * seconds, after which it stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnCheck : MonoBehaviour
{
    private bool permanent;

    void Start()
    {
        permanent = false;
        StartCoroutine(CountDown());
    }
    private void OnTriggerEnter(Collider other)
    {
        // Once CountDown sets permanent, overlaps are ignored.
        if (other.gameObject.CompareTag("Damage") && !permanent)
        {

            Destroy(gameObject);

        }
    }

    private IEnumerator CountDown()
    {
        yield return new WaitForSeconds(.2f);
        permanent = true;
    }
}
