/*
 * Runs a scripted session that lasts until the game clock reaches 20 seconds. It builds the level,
 * places one rifleman and one terrorist and starts the engine. Each loop pass then sets a finger-0
 * touch that turns the camera toward the first live enemy, fires when that enemy stands and has
 * shot since reaching its post, advances one frame and logs what happened. Per-enemy state is kept
 * in arrays indexed like the enemies list, and the static Reported set holds the kills already
 * counted. Once a second it prints every enemy's state and the player's ammunition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: builds one level as its scene would and plays about 20 seconds of it as a user
/// would, turning the camera toward a live enemy by drags of finger 0 and tapping the fire button
/// while that enemy stands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        TPSA_PlayerController player = LevelScene.Build();
        TPSA_WeaponController weapons = player.PWController;
        var enemies = new List<GameObject>
        {
            (GameObject)UnityEngine.Object.Instantiate(LevelScene.Rifleman(), new Vector3(-14, 0, 40), Quaternion.identity),
            (GameObject)UnityEngine.Object.Instantiate(LevelScene.Terrorist(), new Vector3(14, 0, 42), Quaternion.identity),
        };
        // Names are copied now so the log can still print them after an enemy object is destroyed
        // and its list entry compares equal to null.
        var names = enemies.ConvertAll(e => e.name);
        Camera camera = Camera.main;
        Engine.Start();
        int kills = 0;
        // shots holds each enemy's last seen AudioSource play count, and shotsAtPost holds that
        // count at the moment the enemy reached its post.
        var shots = new int[enemies.Count];
        var posted = new bool[enemies.Count];
        var shotsAtPost = new int[enemies.Count];
        float nextReport = 0f;
        var finger = new Vector2(Screen.width * 0.3f, Screen.height * 0.5f);
        bool touching = false;
        while (Time.time < 20f)
        {
            // List order decides the target: the rifleman is chased until it dies, then the
            // terrorist.
            GameObject target = enemies.Find(e => e != null && !Dead(e));
            if (target != null)
            {
                // Drags finger 0 so that the camera turns toward the target's chest.
                Vector3 to = target.transform.position + new Vector3(0, 1.2f, 0) - camera.transform.position;
                // In camera space x points right, y up and z forward, so the two atan2 angles are
                // the yaw and pitch still needed to face the target.
                Vector3 local = Quaternion.Inverse(camera.transform.rotation) * to;
                // Each angle is clamped to ±3 degrees and then moves the finger 30 pixels per
                // degree, so it moves at most 90 pixels per axis per frame. A target 10 degrees to
                // the right moves it 90 pixels right.
                float yaw = Mathf.Clamp((float)Math.Atan2(local.x, local.z) * Mathf.Rad2Deg, -3f, 3f);
                float pitch = Mathf.Clamp((float)Math.Atan2(local.y, local.z) * Mathf.Rad2Deg, -3f, 3f);
                finger += new Vector2(yaw * 30f, pitch * 30f);
                if (finger.x < Screen.width * 0.05f || finger.x > Screen.width * 0.7f || finger.y < Screen.height * 0.1f || finger.y > Screen.height * 0.9f)
                {
                    // Lifts the finger near the edge and puts it down again in the left part of the screen.
                    finger = new Vector2(Screen.width * 0.35f, Screen.height * 0.5f);
                    // Clearing touching makes the next touch a Began, which starts a fresh drag.
                    touching = false;
                }
                Input.SetTouches(new Touch { fingerId = 0, position = finger, phase = touching ? TouchPhase.Moved : TouchPhase.Began });
                touching = true;
                // Fires back at a standing enemy that has fired at the player from its post.
                int t = enemies.IndexOf(target);
                // Firing needs four things: the enemy has reached its post, it has fired since
                // arriving, it is standing, and the aim is within 0.5 degrees on both axes.
                if (posted[t] && target.audio.playCount > shotsAtPost[t] && Standing(target) && Mathf.Abs(yaw) < 0.5f && Mathf.Abs(pitch) < 0.5f) player.Shoot();
            }
            Engine.Frame();
            for (int i = 0; i < enemies.Count; i++)
                if (enemies[i] != null && !Dead(enemies[i]) && AtPost(enemies[i]) && !posted[i])
                {
                    // posted is set only once per enemy, so its arrival is logged and its play
                    // count recorded the first time only.
                    posted[i] = true;
                    shotsAtPost[i] = enemies[i].audio.playCount;
                    Console.WriteLine("{0,5:F1}s  {1} reaches its post at {2}", Time.time, names[i], enemies[i].transform.position);
                }
            for (int i = 0; i < enemies.Count; i++)
                if (enemies[i] != null && !Dead(enemies[i]) && enemies[i].audio.playCount > shots[i])
                {
                    shots[i] = enemies[i].audio.playCount;
                    Console.WriteLine("{0,5:F1}s  {1} fires at the player", Time.time, names[i]);
                }
            for (int i = 0; i < enemies.Count; i++)
                if (enemies[i] != null && Dead(enemies[i]) && !Reported.Contains(i))
                {
                    Reported.Add(i);
                    kills++;
                    Console.WriteLine("{0,5:F1}s  KILL {1}", Time.time, names[i]);
                }
            // Adding 1 to nextReport, not to the current time, keeps reports on whole seconds.
            // After a frame longer than a second, the next passes print extra reports until it
            // catches up.
            if (Time.time >= nextReport)
            {
                nextReport += 1f;
                for (int i = 0; i < enemies.Count; i++)
                    Console.WriteLine("{0,5:F1}s  {1,-26} {2,-9} at {3}", Time.time, names[i], State(enemies[i]), enemies[i] != null ? enemies[i].transform.position.ToString() : "-");
                Console.WriteLine("{0,5:F1}s  player rounds {1}, boxes {2}", Time.time, weapons.CurrentSelectedWeapon.BulletsLeft, weapons.CurrentSelectedWeapon.BulletBoxCount);
            }
        }
        Console.WriteLine("End: {0} of {1} enemies killed, {2} rounds left.", kills, enemies.Count, weapons.CurrentSelectedWeapon.BulletsLeft);
    }

    /// <summary>
    /// Static, so recorded kills last for the life of the process, not just one Main call.
    /// </summary>
    static readonly HashSet<int> Reported = new HashSet<int>();

    static bool Dead(GameObject enemy)
    {
        var rifleman = enemy.GetComponent<EnemyMovement>();
        // An object without EnemyMovement is assumed to carry CivilEnemymovement; an object with
        // neither throws NullReferenceException.
        return rifleman != null ? rifleman.isDead : enemy.GetComponent<CivilEnemymovement>().isDead;
    }

    static bool Standing(GameObject enemy)
    {
        var rifleman = enemy.GetComponent<EnemyMovement>();
        // A disabled collider counts as not standing, even when the pose flags say standing.
        if (rifleman != null) return rifleman.standing && !rifleman.running && enemy.collider.enabled;
        var terrorist = enemy.GetComponent<CivilEnemymovement>();
        return terrorist.standing && !terrorist.running && enemy.collider.enabled;
    }

    static bool AtPost(GameObject enemy)
    {
        var rifleman = enemy.GetComponent<EnemyMovement>();
        GameObject post = rifleman != null ? rifleman.endPos : enemy.GetComponent<CivilEnemymovement>().endPos;
        // Arrival means being within 0.1 units of endPos; an enemy with no endPos never counts as
        // arrived.
        return post != null && Vector3.Distance(enemy.transform.position, post.transform.position) <= 0.1f;
    }

    static string State(GameObject enemy)
    {
        if (enemy == null) return "gone";
        if (Dead(enemy)) return "dead";
        var rifleman = enemy.GetComponent<EnemyMovement>();
        bool running = rifleman != null ? rifleman.running : enemy.GetComponent<CivilEnemymovement>().running;
        // Crouching covers any live enemy that is neither running nor Standing, including one
        // whose collider is off.
        return running ? "running" : Standing(enemy) ? "standing" : "crouching";
    }
}
