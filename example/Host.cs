// The host's part, which Unity plays for the real game: builds scene 0 in code, runs the frames,
// takes typed commands from standard input and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public static class Host
{
    /// <summary>
    /// Each Engine.Frame call sets Time.deltaTime to this value times Time.timeScale, so "frames
    /// 60" advances one second of game time at a time scale of 1 and none at 0.
    /// </summary>
    const float FrameTime = 1 / 60f;
    /// <summary>
    /// OnScreen and Screen search the documents in this order, so the first of these views that
    /// holds a visible element wins when two share a name.
    /// </summary>
    static readonly string[] views = { "MainMenuUI", "SettingsMenuUI", "PauseMenuUI", "StartRoundUI", "InGameUI", "EndGameUI" };

    public static void Main()
    {
        Build();
        Console.Write(Screen());
        string line;
        // ReadLine gives null at the end of input, which ends the session.
        while ((line = Console.ReadLine()) != null)
        {
            // Each command is echoed after "> " so that the printed result follows the line that
            // caused it.
            Console.Write("> " + line + "\n" + Do(line));
        }
    }

    /// <summary>Builds scene 0 in an empty world and runs its first frame.</summary>
    public static void Build()
    {
        // Reset empties the world, clock, keys and scene request, so Build can be run again from a
        // clean start.
        Engine.Reset();
        var clips = new[] { "Round1Music", "Round2Music", "Round3Music", "Round4Music", "MenuMusic", "Round5Music", "RoundCompleteClip" };
        Make("GameManager").AddComponent<GameManager>().audioclips = clips.Select(name => new AudioClip { name = name }).ToArray();
        Make("GameAudio").AddComponent<AudioSource>();
        foreach (var view in views)
        {
            // The path points to a UXML file in a UI folder beside the executable, and it is only
            // read when rootVisualElement is first used.
            Make(view).AddComponent<UIDocument>().visualTreeAsset = Path.Combine(AppContext.BaseDirectory, "UI", view + ".uxml");
        }
        for (int i = 1; i <= 5; i++)
        {
            // These five objects get colliders so that the "hit" command can name them.
            Make("Level0" + i, new Vector3(0, -3, 0)).AddComponent<Collider>();
        }

        // Shot removes both prefabs from the world, so only their Instantiate clones appear on
        // screen or can be hit.
        var bullet = Shot("Bullet");
        var enemyBullet = Shot("EnemyBullet");
        enemyBullet.AddComponent<EnemyBullet>();
        var player = Make("Player", new Vector3(0, -4, 0));
        player.AddComponent<Player>().movementSpeed = 5;
        // The gun's offset is local to the player, so at (0, -4, 0) the gun sits at (0, -3.5, 0)
        // and moves with the ship.
        Gun("Gun", player, bullet, new Vector3(0, 0.5f, 0));

        var blob = Enemy("AlienBlob", Make("Eyes"));
        // This gun has no holder at first; Enemy then reparents it under the UFO, and the parent
        // setter keeps its world position, which with the UFO at the origin leaves the local
        // offset at (0, -0.5, 0).
        var ufo = Enemy("UFO", Gun("UFOGameObject", null, enemyBullet, new Vector3(0, -0.5f, 0)));
        ufo.AddComponent<Animator>();
        // Spawner timers only run while the game is active, so at 1/60 s a frame the blob spawner
        // fires after about 180 active frames and the UFO spawner after about 300.
        Spawner(blob, new Vector3(0, 6, 0), 3);
        Spawner(ufo, new Vector3(9, 4, 0), 5);

        var waypoints = Make("Waypoints").AddComponent<Waypoints>();
        Make("Waypoint1", new Vector3(-4, 2, 0), waypoints.transform);
        Make("Waypoint2", new Vector3(4, 2, 0), waypoints.transform);
        Make("Waypoint3", new Vector3(0, 4, 0), waypoints.transform);
        var follower = Make("Follower").AddComponent<FollowWaypoints>();
        // The field is set by reflection because the lookup asks only for non-public fields; if no
        // such field existed, GetField would give null and SetValue would throw.
        typeof(FollowWaypoints).GetField("waypoints", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(follower, waypoints);

        // This first frame runs Start on every script in the world, so lookups such as
        // GameObject.Find("GameManager") are done before the first screen is printed.
        Engine.Frame(FrameTime);
    }

    static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var made = new GameObject(name);
        // The parent is set before localPosition so that the position is taken as relative to the
        // parent; reversing these would keep the world position instead.
        made.transform.parent = parent;
        made.transform.localPosition = position;
        return made;
    }

    /// <summary>A shot prefab, kept out of the world.</summary>
    static GameObject Shot(string name)
    {
        var shot = Make(name);
        shot.AddComponent<Rigidbody>();
        shot.AddComponent<Collider>();
        shot.AddComponent<Bullet>();
        Engine.Leave(shot);
        return shot;
    }

    static GameObject Gun(string name, GameObject holder, GameObject shot, Vector3 offset)
    {
        var gun = Make(name, offset, holder?.transform).AddComponent<Gun>();
        gun.fireRate = 50;
        gun.Bullet = shot;
        // Shots start at the gun's own transform, so they follow wherever the gun's holder has
        // moved.
        gun.shootPoint = gun.transform;
        gun.gunshot = gun.gameObject.AddComponent<AudioSource>();
        gun.singleShot = new AudioClip { name = "Gunshot" };
        return gun.gameObject;
    }

    /// <summary>An enemy prefab, kept out of the world, whose two child parts a hit removes.</summary>
    static GameObject Enemy(string name, GameObject part)
    {
        var enemy = Make(name);
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<Collider>();
        enemy.AddComponent<AudioSource>().clip = new AudioClip { name = "Explosion" };
        var script = enemy.AddComponent<Enemy>();
        script.particles = enemy.AddComponent<ParticleSystem>();
        script.gameObject01 = Make("Body", default, enemy.transform);
        part.transform.parent = enemy.transform;
        script.gameObject02 = part;
        // Leave is called after both parts are attached, so Body and the part leave the world with
        // the enemy and return only in its clones.
        Engine.Leave(enemy);
        return enemy;
    }

    static void Spawner(GameObject prefab, Vector3 position, float interval)
    {
        // The spawner is named after its prefab, for example "AlienBlobSpawner" at (0, 6, 0).
        var spawner = Make(prefab.name + "Spawner", position).AddComponent<TimedSpawner>();
        spawner.prefab = prefab;
        spawner.spawnInterval = interval;
    }

    /// <summary>Carries out one typed command; prints the screen, or one line on a bad name.</summary>
    public static string Do(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm; missing words become "", which
        // matches no element, key or count.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = words.Length > 1 ? words[1] : "";
        var value = words.Length > 2 ? words[2] : "";
        // An empty line gives null here and falls through to "unknown command".
        switch (words.FirstOrDefault())
        {
            case "click":
                var button = OnScreen<Button>(name);
                if (button == null)
                {
                    return "no button " + name + " on screen\n";
                }
                // A button with no handler attached is still found, and the click only reprints
                // the screen.
                button.clicked?.Invoke();
                break;
            case "set":
                var slider = OnScreen<Slider>(name);
                var toggle = OnScreen<Toggle>(name);
                // A slider takes precedence over a toggle of the same name. The number is parsed
                // with invariant culture, so "0.5" works in any locale, and the slider clamps it
                // to its range.
                if (slider != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                {
                    slider.value = number;
                }
                else if (toggle != null && bool.TryParse(value, out var on))
                {
                    toggle.value = on;
                }
                else
                {
                    return "no slider or toggle " + name + " on screen for " + value + "\n";
                }
                break;
            case "key":
            case "hold":
            case "release":
                // Enum.TryParse is case-sensitive here, and numeric text such as "0" also parses.
                if (!Enum.TryParse<KeyCode>(name, out var key))
                {
                    return "no key " + name + "\n";
                }
                // A release runs no frame and only clears the held key.
                if (words[0] == "release")
                {
                    Input.Release(key);
                    break;
                }
                // "hold" leaves the key held without running a frame. "key" runs one frame, in
                // which NextFrame makes GetKeyDown and GetKey both true, and then releases the
                // key.
                Input.Press(key);
                if (words[0] == "key")
                {
                    Engine.Frame(FrameTime);
                    Input.Release(key);
                }
                break;
            case "frames":
                // Negative counts are refused, while "frames 0" only reprints the screen.
                if (!int.TryParse(name, out var count) || count < 0)
                {
                    return "not a frame count: " + name + "\n";
                }
                for (int i = 0; i < count; i++)
                {
                    Engine.Frame(FrameTime);
                }
                break;
            case "hit":
                // Only live objects are searched, so prefabs cannot be hit, and clones must be
                // named in full, for example "AlienBlob(Clone)"; the first object with that name
                // is used.
                var a = Engine.world.Find(g => g.name == name && g.GetComponent<Collider>() != null);
                var b = Engine.world.Find(g => g.name == value && g.GetComponent<Collider>() != null);
                if (a == null || b == null)
                {
                    // When both names are missing, only the first is reported.
                    return "no live object " + (a == null ? name : value) + " with a collider\n";
                }
                // Each side gets the other's collider, with a's scripts called first, which is the
                // order in which any Destroy calls are queued.
                a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
                b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
                // Objects destroyed by the hit leave the world before printing, without a frame
                // running.
                Engine.RemoveDestroyed();
                break;
            default:
                return "unknown command: " + line + "\n";
        }
        return Screen();
    }

    /// <summary>The element of that name whose whole chain is visible, if any.</summary>
    static T OnScreen<T>(string name) where T : VisualElement
    {
        // The search walks each document in pre-order, so an element under a hidden parent is
        // never found, even if it is marked visible itself.
        return Documents().SelectMany(root => Shown(root)).OfType<T>().FirstOrDefault(e => e.name == name);
    }

    static IEnumerable<VisualElement> Documents()
    {
        // GameObject.Find gives null, and this line throws, if any view object is missing from the
        // world.
        return views.Select(view => GameObject.Find(view).GetComponent<UIDocument>().rootVisualElement);
    }

    static IEnumerable<VisualElement> Shown(VisualElement element)
    {
        // A hidden element cuts off its whole subtree, and each visible element comes before its
        // descendants.
        return element.visible ? element.children.SelectMany(Shown).Prepend(element) : Enumerable.Empty<VisualElement>();
    }

    /// <summary>The UI on screen, the music, the clock and scene, and every object in the world.</summary>
    public static string Screen()
    {
        var text = new StringBuilder("screen:");
        // Unnamed elements are not printed, but their named visible children are.
        foreach (var element in Documents().SelectMany(Shown).Where(e => e.name != null))
        {
            text.Append(" " + element.name + element switch
            {
                Button button => " [" + button.text + "]",
                Label label => " [" + label.text + "]",
                Slider slider => " [" + slider.value.ToString(CultureInfo.InvariantCulture) + "]",
                Toggle toggle => " [" + toggle.value + "]",
                _ => ""
            });
        }
        var music = GameObject.Find("GameAudio").GetComponent<AudioSource>();
        text.Append($"\nmusic: {music.clip?.name ?? "none"}{(music.isPlaying ? "" : " (stopped)")}, loop {music.loop}, volume {music.volume.ToString(CultureInfo.InvariantCulture)}, mute {music.mute}\n");
        text.Append($"time scale {Time.timeScale.ToString(CultureInfo.InvariantCulture)}, scene asked: {SceneManager.sceneAsked?.ToString() ?? "none"}\n");
        foreach (var gameObject in Engine.world)
        {
            var rotation = gameObject.transform.rotation;
            text.Append("  " + gameObject.name + " " + gameObject.transform.position);
            // The turn angle is 2·acos(|w|): Euler(0, 0, 90) has w = cos 45° ≈ 0.7071, and 2 ×
            // 0.785 rad gives 90 deg. Near-identity rotations are skipped.
            text.Append(rotation.w < 0.99999f ? $" turned {2 * Math.Acos(Math.Min(1, Math.Abs(rotation.w))) * 180 / Math.PI:0} deg" : "");
            // ?. together with == true treats an object without the component as having no sound,
            // particles or beam.
            text.Append(gameObject.GetComponent<AudioSource>()?.isPlaying == true ? " sound" : "");
            text.Append(gameObject.GetComponent<ParticleSystem>()?.isPlaying == true ? " particles" : "");
            text.Append(gameObject.GetComponent<Animator>()?.GetBool("isBeamActive") == true ? " beam" : "");
            text.Append("\n");
        }
        return text.ToString();
    }
}
