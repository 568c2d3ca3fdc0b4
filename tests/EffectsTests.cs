/*
 * Checks effect and editor components by stepping the engine's frame loop (Engine.Step and
 * Engine.Run) and reading back materials, audio sources, gizmos, transforms and pool state. Each
 * test first calls TestScene.Reset so it starts from an empty scene. Make builds a component the
 * way a loaded scene would, and Rend and Aud give it the renderer or audio source it uses. Private
 * members are reached by reflection through priv and Call. Drop holds one ground-and-roof setup
 * that the two ChildrenSetter tests share.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.GUI;
using UnityEngine;
using Xunit;

// Effects and editor tools, driven by the frame loop as Unity would drive them.
public class EffectsTests
{
    /// <summary>
    /// These flags include Instance and NonPublic but not Public, so GetMethod and GetField find
    /// only private instance members; for a public method name Call gets null from GetMethod and
    /// Invoke then throws NullReferenceException.
    /// </summary>
    const BindingFlags priv = BindingFlags.Instance | BindingFlags.NonPublic;

    // Added to an inactive object with its inspector fields set before Awake, as a scene file loads it.
    static T Make<T>(Action<GameObject> _setup, params object[] _fields) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        // The setup runs before AddComponent, so anything T reads from its own object, such as a
        // renderer or an audio source, is already there when T is added.
        _setup?.Invoke(go);
        var c = go.AddComponent<T>();
        // _fields alternates field name and value, so ("texs", texs) sets one field; an odd count
        // throws IndexOutOfRangeException on the last name.
        for (int i = 0; i < _fields.Length; i += 2) { SceneBuilder.Set(c, (string)_fields[i], _fields[i + 1]); }
        // Activation comes last, so start-up code sees the fields already set.
        go.SetActive(true);
        return c;
    }

    static void Rend(GameObject _go) { _go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")); }
    static void Aud(GameObject _go) { _go.AddComponent<AudioSource>(); }
    /// <summary>
    /// material is, in Unity, the renderer's own copy of its shared material;
    /// EffectsMaterialsChangeOverTime checks that the shared one gets no bump map.
    /// </summary>
    static Material Mat(Component _c) => _c.GetComponent<Renderer>().material;
    // What Unity's SendMessage or Odin's button would reach.
    static void Call(object _o, string _m, params object[] _args) => _o.GetType().GetMethod(_m, priv).Invoke(_o, _args);

    static Transform Kid(string _name, Transform _parent, Vector3 _pos)
    {
        // Every child starts with a 45° yaw, so a later rotation of (0, 45, 0) shows that the
        // child kept its own rotation.
        var tr = new GameObject(_name).transform;
        tr.SetParent(_parent);
        tr.position = _pos;
        tr.rotation = Quaternion.Euler(0, 45, 0);
        return tr;
    }

    [Fact]
    public void EffectsMaterialsChangeOverTime()
    {
        TestScene.Reset();
        var texs = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        Material shared = null;
        // shared is read inside the setup, before AnimatedNormalMap is added, so it is the
        // material the renderer started with.
        var map = Make<AnimatedNormalMap>(g => { Rend(g); shared = g.GetComponent<Renderer>().sharedMaterial; }, "texs", texs);
        var uv = Make<AnimationUV>(Rend);
        uv.texturePropertyName = "_MainTex";
        uv.vel = new Vector2(1, 2);
        var fx = Make<MatEffect>(Rend, "property", "_TintColor", "col1", Color.white);
        // One 0.25 s frame does not yet set a bump map; after a second frame, at 0.5 s, the map
        // holds the second texture, not the first.
        Engine.Step(0.25f);
        Assert.Null(Mat(map).GetTexture("_BumpMap"));
        Engine.Step(0.25f);
        Assert.Same(texs[1], Mat(map).GetTexture("_BumpMap"));
        Assert.Null(shared.GetTexture("_BumpMap"));
        // The offset is vel times elapsed time: (1, 2) × 0.5 = (0.5, 1); == is used for its 1e-5
        // tolerance.
        Assert.True(new Vector2(0.5f, 1) == Mat(uv).GetTextureOffset("_MainTex"));
        var half = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        // The tint is half grey at 0.5 s, white at 1 s and half grey again at 1.5 s.
        Assert.Equal(half, Mat(fx).GetColor("_TintColor"));
        Engine.Step(0.5f);
        Assert.Equal(Color.white, Mat(fx).GetColor("_TintColor"));
        Engine.Step(0.5f);
        Assert.Equal(half, Mat(fx).GetColor("_TintColor"));
    }

    [Fact]
    public void EffectsNormalMapWrapsAfterTheLastTexture()
    {
        TestScene.Reset();
        var texs = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        var map = Make<AnimatedNormalMap>(Rend, "texs", texs);
        string seen = "";
        // Each 0.3 s frame moves the map on by one texture, giving indexes 1, 2, 0, 1 and wrapping
        // after the third; a frame with no texture would add "-1" to seen.
        for (int k = 0; k < 4; k++)
        {
            Engine.Step(0.3f);
            seen += Array.IndexOf(texs, Mat(map).GetTexture("_BumpMap"));
        }
        Assert.Equal("1201", seen);
    }

    [Fact]
    public void EffectsAudioPicksEveryClipAndRandomVolumeAndPitch()
    {
        TestScene.Reset();
        // A fixed seed makes the random picks the same from run to run.
        UnityEngine.Random.InitState(7);
        var clips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        var play = Make<AudioRandomPlay>(Aud, "a_clips", clips);
        // Thirty off-on cycles plus the first activation make 31 plays; three distinct clips among
        // them means every clip was picked at least once.
        for (int k = 0; k < 30; k++)
        {
            play.gameObject.SetActive(false);
            play.gameObject.SetActive(true);
        }
        var played = play.GetComponent<AudioSource>().playedClips;
        Assert.Equal((31, 3), (played.Count, new HashSet<AudioClip>(played).Count));

        var rand = Make<AudioRandomize>(Aud, "aClips", clips, "minVol", 0.2f, "maxVol", 0.4f, "minPitch", 1.5f, "maxPitch", 2f);
        Engine.Step(0.02f);
        var src = rand.GetComponent<AudioSource>();
        Assert.Contains(src.clip, clips);
        Assert.InRange(src.volume, 0.2f, 0.4f);
        Assert.InRange(src.pitch, 1.5f, 2f);

        // Creating GameSoundManager sets its static ins, which the loop below reads.
        Make<GameSoundManager>(null, "aClips_shell", clips);
        var shells = new HashSet<AudioClip>();
        for (int k = 0; k < 30; k++) { shells.Add(GameSoundManager.ins.GetRandomAClip_shell()); }
        Assert.Equal(3, shells.Count);
    }

    [Fact]
    public void EffectsCameraCullsGizmosAndActiveInHierarchy()
    {
        TestScene.Reset();
        var culls = new float[32];
        culls[8] = 50;
        // Only entry 8 is non-zero, and the camera must hold the same 50 for layer 8.
        var cam = Make<CamLayerCull>(g => g.AddComponent<Camera>(), "culls", culls).GetComponent<Camera>();
        Assert.Equal(50, cam.layerCullDistances[8]);

        Gizmos.Clear();
        // (GizmoType)9 is none of the four named kinds and draws nothing, so four shapes are
        // expected, each at Vector3.up, size 2 on every axis and red.
        foreach (GizmoType t in new[] { GizmoType.Cube, GizmoType.Sphere, GizmoType.WireCube, GizmoType.WireSphere, (GizmoType)9 })
        {
            GizmoTypeDrawer.Draw(Vector3.up, t, Color.red, 2f);
        }
        Assert.Equal("Cube Sphere WireCube WireSphere", string.Join(" ", Gizmos.drawn.ConvertAll(s => s.kind)));
        Assert.All(Gizmos.drawn, s => Assert.True(s.size == Vector3.one * 2 && s.center == Vector3.up && s.color.Equals(Color.red)));

        // child hangs directly under parent, so its active state follows the parent's.
        var parent = new GameObject("parent");
        var child = Kid("child", parent.transform, Vector3.zero).gameObject;
        parent.SetActive(false);
        Assert.False(child.GetActive());
        parent.SetActive(true);
        Assert.True(child.GetActive());
    }

    // A setter over ground tilted 30° on layer 0 under a layer-5 roof: child a lands, child b is off the ground.
    static ChildrenSetter Drop(bool _align, bool _rand)
    {
        TestScene.Reset();
        var ground = new GameObject("ground");
        // A 30° turn about z tilts the ground's up to (-sin 30°, cos 30°, 0) = (-0.5, 0.866, 0),
        // the normal the tests compare against.
        ground.transform.rotation = Quaternion.Euler(0, 0, 30);
        ground.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        var roof = new GameObject("roof") { layer = 5 };
        // The roof lies above every child at y 5, so a child landing on it would end near y 5
        // rather than on the tilted ground.
        roof.transform.position = Vector3.up * 5;
        roof.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        var setter = Make<ChildrenSetter>(null, "isAlignNormal", _align, "isRandRot", _rand, "angXOffset", 90f, "offset", Vector3.up * 0.1f);
        setter.transform.position = Vector3.up * 3;
        Kid("a", setter.transform, new Vector3(1, 2, 1));
        // At x = 50 child b is past the ground's 20-wide box, so nothing lies under it and it must
        // keep its placed position and 45° yaw.
        Kid("b", setter.transform, new Vector3(50, 2, 1));
        // The asserts that follow hold for every flag combination: the setter itself does not move
        // and b is left untouched.
        setter.Set();
        Assert.True(setter.transform.position == Vector3.up * 3);
        var b = setter.transform.GetChild(1);
        Assert.True(b.position == new Vector3(50, 2, 1) && b.eulerAngles == new Vector3(0, 45, 0));
        return setter;
    }

    [Fact]
    public void EffectsChildrenSetterDropsChildrenOnTheGround()
    {
        var a = Drop(false, true).transform.GetChild(0);
        // Child a keeps x and z at 1 and only drops. The tilted box's top face satisfies -0.5x +
        // 0.866y = 0.5, so at x = 1 the face is at y = 1.0 / 0.866 = 1.1547, and the 0.1 offset
        // straight up gives 1.2547.
        Assert.True(new Vector3(1, a.position.y, 1) == a.position);
        Assert.Equal(1.2547f, a.position.y, 3);
        // The 90° angXOffset turns a's forward straight down.
        Assert.True(a.forward == Vector3.down && a.right != Vector3.right);
    }

    [Fact]
    public void EffectsChildrenSetterAlignsToTheNormalWithOrWithoutRandomYaw()
    {
        var normal = new Vector3(-0.5f, 0.8660254f, 0);
        // With neither flag set, the child keeps the 45° yaw that Kid gave it.
        Assert.True(Drop(false, false).transform.GetChild(0).eulerAngles == new Vector3(0, 45, 0));
        var aligned = Drop(true, false).transform.GetChild(0);
        // Aligned, the child's up is the ground normal and its forward is LookRotation(normal)
        // applied to down; with random yaw the up stays on the normal but the forward turns away
        // from that.
        Assert.True(aligned.up == normal && aligned.forward == Quaternion.LookRotation(normal) * Vector3.down);
        var yawed = Drop(true, true).transform.GetChild(0);
        Assert.True(yawed.up == normal && yawed.forward != aligned.forward);
    }

    [Fact]
    public void EffectsPrefabChangerReplacesChildrenByNamePrefix()
    {
        TestScene.Reset();
        // The Rock prefab's own BoxCollider is not counted by FindObjectsOfType at the end, only
        // the collider of its one placed copy.
        var rock = Engine.NewPrefab("Rock");
        rock.AddComponent<BoxCollider>();
        var tree = Engine.NewPrefab("Tree");
        new GameObject("Leaf").transform.SetParent(tree.transform);
        var changer = Make<PrefabChanger>(null, "prefabs", new List<Transform> { rock.transform, tree.transform });
        // "Rock (3)" and "Tree" match prefab names by prefix, "Rock (1)" sits under the tree, and
        // "Bush" matches none.
        var rock3 = Kid("Rock (3)", changer.transform, Vector3.right);
        var tree1 = Kid("Tree", changer.transform, Vector3.right * 2);
        var rockUnderTree = Kid("Rock (1)", tree1, Vector3.right * 3);
        var bush = Kid("Bush", changer.transform, Vector3.right * 4);
        Call(changer, "Change");
        // Destroyed objects compare equal to null through Unity's ==. The rock under the tree goes
        // with the old tree and is not replaced on its own, as the single BoxCollider found below
        // shows.
        Assert.True(rock3 == null && tree1 == null && rockUnderTree == null && bush != null);
        var names = new List<string>();
        foreach (Transform k in changer.transform) { names.Add(k.name); }
        // The kept Bush comes first and the replacements follow it, named after their prefabs.
        Assert.Equal("Bush Rock Tree", string.Join(" ", names));
        var newRock = changer.transform.Find("Rock");
        // A replacement takes the old child's position and its 45° yaw.
        Assert.True(newRock.position == Vector3.right && newRock.eulerAngles == new Vector3(0, 45, 0));
        Assert.Same(newRock, Assert.Single(UnityEngine.Object.FindObjectsOfType<BoxCollider>()).transform);
        // The new tree brings its prefab's Leaf child along.
        Assert.NotNull(changer.transform.Find("Tree/Leaf"));
    }

    [Fact]
    public void EffectsSpinAndShellFallsBackToThePool()
    {
        TestScene.Reset();
        var pool = SceneBuilder.Add<PoolManager>("PoolManager");
        var spin = SceneBuilder.Add<JAniSimple>("spin");
        spin.rotateBy = new Vector3(0, 90, 0);
        var shell = SceneBuilder.Add<ShellNonPhysics>("shell").transform;
        shell.position = Vector3.up * 10;
        // A spin of 90° per second gives 45° after 0.5 s; the shell has not been started and stays
        // at y 10.
        Engine.Run(0.5f);
        Assert.Equal(45f, spin.transform.Find("target").eulerAngles.y, 3);
        Assert.True(shell.position == Vector3.up * 10);

        // Init is private and is reached through Call; once started, the shell moves and turns.
        Call(shell.GetComponent<ShellNonPhysics>(), "Init", new Vector3(1, 2, 0));
        Engine.Run(0.5f);
        Assert.True(shell.position == new Vector3(0.5f, 10.22f, 0) && shell.eulerAngles != Vector3.zero);
        // The shell is still active 0.98 s after Init and inactive by 1.02 s, back under the
        // pool's transform.
        Engine.Run(0.48f);
        Assert.True(shell.gameObject.activeSelf);
        Engine.Run(0.04f);
        Assert.False(shell.gameObject.activeSelf);
        Assert.Same(pool.transform, shell.parent);
    }

    [Fact]
    public void EffectsQbGroupAddsHidesFreezesAndCleansUp()
    {
        TestScene.Reset();
        var group = SceneBuilder.Add<qb_Group>("group");
        var obj = new GameObject("obj");
        obj.AddComponent<qb_Object>();
        group.AddObject(obj);
        Assert.Same(group.transform, obj.transform.parent);
        // flag reads qb_Group's private visible and frozen fields.
        Func<string, object> flag = n => typeof(qb_Group).GetField(n, priv).GetValue(group);
        group.Hide();
        group.Freeze();
        Assert.Equal((false, true), ((bool)flag("visible"), (bool)flag("frozen")));
        group.Show();
        group.UnFreeze();
        Assert.Equal((true, false), ((bool)flag("visible"), (bool)flag("frozen")));
        // CleanUp destroys both the group and the object added to it, so both compare equal to
        // null.
        group.CleanUp();
        Assert.True(group == null && obj == null);
    }
}
