/*
 * Tracks station health: one coroutine loop spawns a hole at a random "Hole"-tagged spot each
 * second for 1 damage, another checks every ten seconds for a five-hole meteor strike, and Update
 * clamps the health, shows it and reloads scene 0 once it drops below zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FallingApart : MonoBehaviour
{
    [SerializeField]
    private GameObject[] damages;

    [SerializeField]
    private GameObject hole, warning;

    [SerializeField]
    private Text healthText;

    private static int spaceHealth;

    private bool loading;
   
    // Start is called before the first frame update
    private void Start()
    {
        damages = GameObject.FindGameObjectsWithTag("Hole");

        warning.SetActive(false);

        // The field is static, so each scene load restarts health at 100.
        spaceHealth = 100;

        StartCoroutine(SpawnDamage());

        StartCoroutine(MeteorStrike());
    }

    // Update is called once per frame
    private void Update()
    {
        if (spaceHealth > 100)
        {
            spaceHealth = 100;
        }

        // Fires at -1, not 0; the loading flag stops LoadSceneAsync from being called again every
        // frame.
        if (spaceHealth < 0 && !loading)
        {
            loading = true;
            SceneManager.LoadSceneAsync(0);
        }

        healthText.text = "Space Station Health: " + spaceHealth;
    }

    private IEnumerator SpawnDamage()
    {
        yield return new WaitForSeconds(1);

        int index = Random.Range(0, damages.Length);

        Instantiate(hole, damages[index].transform.position, damages[index].transform.rotation, damages[index].transform);

        spaceHealth--;

        // Restarting itself makes this a loop; on its own it takes health from 100 to -1 in about
        // 101 seconds.
        StartCoroutine(SpawnDamage());
    }

    private IEnumerator MeteorStrike()
    {
        yield return new WaitForSeconds(10);
        int i = Random.Range(0, 100);
        if(i == 100 || i == 50 || i == 25 || i == 0 || i == 75)
        {
            warning.SetActive(true);

            for (int c = 0; c < 5; c++)
            {
                int index = Random.Range(0, damages.Length);

                Instantiate(hole, damages[index].transform.position, damages[index].transform.rotation, damages[index].transform);

                // Five holes cost 25 health at once.
                spaceHealth -= 5;
            }
        }
        else
        {
            warning.SetActive(false);
        }
        
        StartCoroutine(MeteorStrike());
    }

    public static void Heal()
    {
        // May exceed 100 until the next Update clamps it.
        spaceHealth += 3;
    }
}
