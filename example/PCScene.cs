// PCScene as the start builds it: what Unity would load from the scene file, laid out so that all that the game offers can be reached.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class PCScene
{
    // Tells the stand-in how to build PCScene, so that Restart loads it anew, and loads it
    public static void Load()
    {
        // Registered before loading, so LoadScene and any later reload find the builder under this
        // name.
        SceneManager.scenes["PCScene"] = Build;
        SceneManager.LoadScene("PCScene");
    }

    static void Build()
    {
        // Kept as a prefab: the explosions the tests count are only the copies spawned when a
        // Hugger dies.
        GameObject explosion = Engine.Prefab(new GameObject("Explosion"));
        explosion.AddComponent<ParticleSystem>();
        explosion.AddComponent<DestroyByTime>();

        GameObject bullet = Engine.Prefab(NewBullet("Bullet", 1, Vector3.zero, Quaternion.identity));
        bullet.AddComponent<CollisionDetection>();
        NewBullet("EnemyBullet", 10, new Vector3(0, 1.5f, 30), Quaternion.LookRotation(Vector3.back)); // As if fired at the player

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        player.AddComponent<AudioSource>().clip = new AudioClip();
        player.AddComponent<TrailRenderer>();
        // 100 health: a Hugger's 50 and the enemy bullet's 10 leave 40.
        player.AddComponent<Entity>().health = 100;
        player.AddComponent<CollisionDetection>();
        // The camera sits behind the player's right shoulder, so that its centre ray clears the player
        GameObject camera = Child(Child(player, "Camera Pivot", new Vector3(0, .5f, 0)), "Camera", new Vector3(1, 0, -4));
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraControl>().player = player.transform;
        camera.AddComponent<BoxCollider>().isTrigger = true;
        // Added after Camera Pivot, which must stay the player's first child: the tests reach the
        // pivot as GetChild(0) and the camera below it.
        Child(player, "Bullet Origin", new Vector3(.5f, .5f, 1));

        Controls controls = player.AddComponent<Controls>();
        controls.bullet = bullet;
        controls.explosion = explosion;
        controls.deathAudio = new AudioClip();
        controls.startCanvas = new GameObject("Start Canvas").AddComponent<Canvas>();
        controls.logo = Child(controls.startCanvas.gameObject, "Logo", Vector3.zero);
        controls.hudCanvas = new GameObject("HUD Canvas").AddComponent<Canvas>();
        controls.healthUI = Add<Text>(controls.hudCanvas, "Health");
        controls.scoreUI = Add<Text>(controls.hudCanvas, "Score");
        controls.dashSlider = Add<Slider>(controls.hudCanvas, "Dash");
        controls.endCanvas = new GameObject("End Canvas").AddComponent<Canvas>();
        controls.endScore = Add<Text>(controls.endCanvas, "Score");
        controls.restartBtn = Add<Button>(controls.endCanvas, "Restart");
        controls.quitBtn = Add<Button>(controls.endCanvas, "Quit");

        // Top face at y 0: centre -.5 with height 1.
        NewBox("Floor", new Vector3(0, -.5f, 0), new Vector3(200, 1, 200));
        NewBox("Wall", new Vector3(0, 2, -8), new Vector3(10, 4, 1)); // Behind the player, for the camera to meet
        // Right behind the player's right: in reach once the player turns right by 90 degrees
        GameObject station = NewBox("Charging Station", new Vector3(1.6f, 1, -1), new Vector3(1, 2, 1));
        station.tag = "Charging Station";
        station.AddComponent<ChargingStation>();

        // One Hugger ahead within aggroDistance, in line with the camera's centre ray; two far off, wandering
        foreach (Vector3 position in new[] { new Vector3(1, 1, 15), new Vector3(-25, 1, 25), new Vector3(25, 1, 25) })
        {
            // Keep this order: the tests take the first Hugger as the near one and the second as a
            // far one.
            GameObject hugger = new GameObject("Hugger") { tag = "Hugger" };
            hugger.transform.position = position;
            hugger.AddComponent<CharacterController>();
            hugger.AddComponent<AudioSource>();
            Entity entity = hugger.AddComponent<Entity>();
            // Three hits from player bullets of damage 1 kill it; each kill adds 10 to the score.
            entity.health = 3;
            entity.damage = 50;
            entity.score = 10;
            entity.explosionPrefab = explosion;
            hugger.AddComponent<Hugger>();
        }

        GameObject prop = new GameObject("Prop");
        prop.AddComponent<EthernetFlicker>();
        Child(prop, "Light", Vector3.zero).AddComponent<Light>();
        // Made a prefab only after its Light child is attached, so each prop the map places
        // carries a Light as child 0.
        new GameObject("Map Generator").AddComponent<MapGanerator>().props = new[] { Engine.Prefab(prop) };
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // Parent first: assigning the parent keeps the world position, so a localPosition set
        // before it would not stay relative to the parent.
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    static T Add<T>(Component parent, string name) where T : Component, new() => Child(parent.gameObject, name, Vector3.zero).AddComponent<T>();

    static GameObject NewBox(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        // Size is the full extent, centred on position: the 10x4x1 wall at z -8 spans z -8.5 to
        // -7.5.
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    static GameObject NewBullet(string tag, int damage, Vector3 position, Quaternion rotation)
    {
        // Name and tag are the same string; the tests find bullets by the tags "Bullet" and
        // "EnemyBullet".
        GameObject bullet = new GameObject(tag) { tag = tag };
        bullet.transform.position = position;
        bullet.transform.rotation = rotation;
        Bullet script = bullet.AddComponent<Bullet>();
        // The tests expect the sprite drawn .5 wide.
        script.size = .5f;
        script.zero = new Sprite(); // Missing art: blank placeholders
        script.one = new Sprite();
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Entity>().damage = damage;
        BoxCollider box = bullet.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(.2f, .2f, .2f);
        return bullet;
    }
}
