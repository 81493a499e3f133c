/*
 * Flies a carrier back and forth across the level and drops one random power-up per crossing.
 * FixedUpdate waits timeBeforeSpawn, then each step Move slides the carrier toward the far spawn
 * point while a random drop timer counts down. When the timer runs out, DropPowerUp spawns a
 * power-up; reaching the far edge drops one if none fell yet, then resets the cycle. Spawned
 * power-ups fall by coroutine to a randomly chosen floor's height. The orbit sound fades out
 * during the wait and fades in during the crossing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomPowerUpGenerator : MonoBehaviour
{
    [SerializeField] private Transform leftSpawnPoint;
    [SerializeField] private Transform rightSpawnPoint;

    [SerializeField] private float movementSpeed;

    private float timeBeforeSpawn = 3;
    [SerializeField] private GameObject[] powerUps;
    [SerializeField] private GameObject[] floors;

    float timeLeftToSpawn;
    float timeToDropPowerUp;
    float finalPosition = 10;
    int direction = 1;

    bool wasObjectUsed;

    Transform spawnPoint;

    bool powerUpSpawned;

    [SerializeField] private AudioSource throwAud, orbitAud;
    [SerializeField] private AudioClip throwSound;
    private void Awake()
    {
        timeLeftToSpawn = timeBeforeSpawn;
        transform.position = leftSpawnPoint.position;
    }
    private void FixedUpdate()
    {
        if (timeLeftToSpawn > 0)
        {
            orbitAud.volume = Mathf.Lerp(orbitAud.volume, 0, 0.4f);
            // Timers subtract a fixed 0.02 per physics step, which matches Unity's default fixed
            // timestep, so 3 is about three seconds.
            timeLeftToSpawn -= 0.02f;
            return;
        } else{
            orbitAud.volume = Mathf.Lerp(orbitAud.volume, 0.5f, 0.4f);
        }

        Move();

        if (timeToDropPowerUp > 0)
        {
            timeToDropPowerUp -= 0.02f;
            return;
        }
        else
        {
            DropPowerUp();
            // Set on every step once the timer is out; DropPowerUp's powerUpSpawned flag keeps it
            // to one power-up per crossing.
            wasObjectUsed = true;
        }       
    }

    Transform SelectSpawnPoint()
    {
        // Random.Range with ints excludes the maximum, so this is a coin flip between 0 and 1. The
        // returned transform is the start; spawnPoint holds the far end, whose x becomes
        // finalPosition.
        if (Random.Range(0,2) == 1)
        {
            direction = -1;
            finalPosition = leftSpawnPoint.position.x;
            spawnPoint = leftSpawnPoint;
            return rightSpawnPoint;

        } else {
            finalPosition = rightSpawnPoint.position.x;
            spawnPoint = rightSpawnPoint;

            direction = 1;
            return leftSpawnPoint;
        }

    }

    void Move()
    {
        // Multiplying both sides by direction flips the comparison for leftward runs. With
        // direction -1, finalPosition -10 and x -10.2, the test is 10.2 >= 10, so the end is
        // reached.
        if (transform.position.x * direction >= finalPosition * direction)
        {
            if (!wasObjectUsed)
            {
                DropPowerUp();
            }

            ResetState();
        }
        
        // On the first pass, or right after ResetState, spawnPoint is null. The carrier then jumps
        // to a new start and draws a fresh drop time before moving.
        if (spawnPoint == null)
        {
            transform.position = SelectSpawnPoint().position; 
            TimeToReachPoint();
        }

        // Speed is per physics step, not per second.
        transform.position = new Vector3(transform.position.x + movementSpeed * direction, transform.position.y, transform.position.z);
    }

    void ResetState()
    {
        timeLeftToSpawn = timeBeforeSpawn;
        wasObjectUsed = false;
        powerUpSpawned = false;
        spawnPoint = null;
    }

    void TimeToReachPoint()
    {
        float distance = Vector3.Distance(transform.position, spawnPoint.position);
        // The drop time is drawn between zero and distance / 6. For a 30-unit crossing that is up
        // to 5 timer units, about five seconds.
        float t = distance / 6;

        timeToDropPowerUp = Random.Range(0f, t);
    }

    void DropPowerUp()
    {
        if (!powerUpSpawned)
        {
            throwAud.PlayOneShot(throwSound);
            int powerUpIndex = Random.Range(0, powerUps.Length);
            GameObject powerUp = Instantiate(powerUps[powerUpIndex], transform.position, Quaternion.identity);
            powerUpSpawned = true;

            int powerUpPosition = Random.Range(0, floors.Length);
            StartCoroutine(Movement(powerUpPosition, powerUp));
        }
    }

    IEnumerator Movement(int powerUpPosition, GameObject inGamePowerUp)
    {
        // Each call lowers the power-up 0.1 units and, while it is still at or above the chosen
        // floor, starts a fresh copy of itself after one frame. It therefore falls 0.1 per frame
        // until it is just below that floor's y.
        inGamePowerUp.transform.position += new Vector3(0, -0.1f, 0);

        if (inGamePowerUp.transform.position.y >= floors[powerUpPosition].transform.position.y)
        {
            yield return null;
            StartCoroutine(Movement(powerUpPosition, inGamePowerUp));
        } else {
            Bomb bomb = inGamePowerUp.GetComponent<Bomb>();

            // Only power-ups carrying a Bomb react on landing, by triggering their explosion
            // animation.
            if (bomb != null) {
                bomb.explosion.GetComponent<Animator>().SetTrigger("action");
            }
        }
    }
}
