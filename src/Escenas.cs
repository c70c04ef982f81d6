using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. Builds the scenes from the scripts with their values,
/// reads a line of input per step and prints one state line after it.
/// </summary>
public static class Escenas {

    /// <summary>
    /// Counts the frames run since the last Nuevo. Only Linea's frame loop raises it, and it opens
    /// every state line.
    /// </summary>
    public static int frame;

    public static void Main()
    {
        Nuevo();
        string line;
        // A quit that happens partway through a batch of frames also ends Linea's loop early, so
        // the next line is never read.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Linea(line));
        }
    }

    /// <summary>A fresh game in Intro: everything destroyed first, persistent objects too.</summary>
    public static void Nuevo()
    {
        Engine.Reset();
        frame = 0;
        // These are the only names LoadScene can reach; SceneManager.Load logs any other name and
        // ignores it. Exito and Fracaso each get a Menu with a SceneObject, so Linea's SceneObject
        // calls still find a target there.
        SceneManager.scenes = new Dictionary<string, Action> {
            ["Intro"] = Intro,
            ["Interstellar"] = Interstellar,
            ["Exito"] = () => { Obj("Exito").AddComponent<Exito>(); Obj("Menu").AddComponent<SceneObject>(); },
            ["Fracaso"] = () => Obj("Menu").AddComponent<SceneObject>(),
        };
        // LoadScene only marks Intro as pending. The Load right after it builds the scene now, so
        // the first input line already finds Intro's objects.
        SceneManager.LoadScene("Intro");
        SceneManager.Load();
    }

    /// <summary>
    /// Keys and on-screen buttons held for a frame, "xN" for N such frames, or "Type.Method [argument]"
    /// called as a UI button or an animation event does, then one frame.
    /// </summary>
    public static string Linea(string line)
    {
        // RemoveEmptyEntries turns an empty line into no words. That line then runs one frame with
        // nothing held, which releases every key and button.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0 && words[0].Contains('.'))
        {
            var name = words[0].Split('.');
            // Matches the exact runtime type name of the first active component, in creation
            // order. If nothing matches, the answer is "No active …" and no frame runs.
            var target = Engine.Parts<Component>().FirstOrDefault(c => c.GetType().Name == name[0]);
            var method = target?.GetType().GetMethod(name[1]);
            if (method == null) return $"No active {words[0]}";
            // Every parameter is filled from the same second word. A GameObject parameter takes
            // the first object with that name, active or not; any other type is converted from the
            // text.
            var args = method.GetParameters().Select(p => p.ParameterType == typeof(GameObject)
                ? GameObject.all.FirstOrDefault(g => g.name == words[1]) : Convert.ChangeType(words[1], p.ParameterType));
            Engine.Call(target, name[1], args.ToArray());
            // Clearing the words means a call line always runs exactly one frame with nothing
            // held.
            words = new string[0];
        }
        var times = 1;
        var keys = new HashSet<KeyCode>();
        var buttons = new HashSet<string>();
        foreach (var word in words)
        {
            // "x10" sets ten frames. A word like "xy" falls through to the next checks. A KeyCode
            // name such as "W" becomes a key, and anything else ("Pause", "Right") becomes an
            // on-screen button.
            if (word[0] == 'x' && int.TryParse(word.Substring(1), out var n)) times = n;
            else if (Enum.IsDefined(typeof(KeyCode), word)) keys.Add(Enum.Parse<KeyCode>(word));
            else buttons.Add(word);
        }
        // The same sets are handed in on every frame, so a key counts as newly pressed only on the
        // first of the N frames. "x0" runs no frame and only reports the state.
        for (var i = 0; i < times && !Application.quit; i++)
        {
            Input.keys.Next(keys);
            CnInputManager.buttons.Next(buttons);
            Engine.Frame();
            frame++;
        }
        return Estado();
    }

    public static T First<T>() => Engine.Parts<T>().FirstOrDefault();

    static string Estado()
    {
        // Example: "12 Interstellar Estacion (0.00, 0.00) 1.00 …". Bodies appear in creation
        // order, inactive ones are left out, and angles are wrapped to 0..360.
        var state = $"{frame} {SceneManager.active}";
        foreach (var body in Engine.Parts<Rigidbody2D>())
        {
            var t = body.transform;
            state += $" {body.gameObject.name} ({t.position.x:F2}, {t.position.y:F2}) {t.rotation.eulerAngles.z:F2}";
        }
        if (First<Camera>() is Camera camera) state += $" camera {camera.orthographicSize:F2}";
        if (First<CinemachineVirtualCamera>() is CinemachineVirtualCamera vcam) state += $" vcam {vcam.m_Lens.OrthographicSize:F2}";
        if (First<PlayerController>() is PlayerController player) state += $" ms {player.timeLong}";
        return state;
    }

    /// <summary>
    /// The parent is set before the position, so x and y are taken relative to the parent and turn
    /// with it.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        if (parent != null) obj.transform.SetParent(parent.transform);
        obj.transform.localPosition = new Vector3(x, y);
        return obj;
    }

    static GameObject Body(string name, float radius, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var obj = Obj(name, x, y, parent, tag);
        obj.AddComponent<CircleCollider2D>().radius = radius;
        return obj;
    }

    static AudioSource Musica(float length)
    {
        var musica = Obj("Musica");
        var audio = musica.AddComponent<AudioSource>();
        audio.clip = new AudioClip { length = length };
        // Playing from the load, as Unity's play-on-awake.
        audio.isPlaying = true;
        musica.AddComponent<Song>().songTimer = new MyTimer { autoStart = true, myData = new MyData(), myEvents = new MyEvents() };
        return audio;
    }

    static void Intro()
    {
        Obj("AdsManager", tag: "AdsManager").AddComponent<Ads>();
        var menu = Obj("Menu");
        menu.AddComponent<SceneObject>().fadeInOutAnim = Obj("Fade").AddComponent<Animator>();
        Musica(2);
    }

    static void Interstellar()
    {
        var estacion = Body("Estacion", 1, 0, 0);
        estacion.AddComponent<Rigidbody2D>();
        estacion.AddComponent<EstacionController>().torqueInicial = 1;
        // The ports are children of the station, so they rotate with it. At rotation zero they sit
        // at world (-0.2, 1) and (0.2, 1).
        Body("PuertoIzq", 0.1f, -0.2f, 1, estacion, "WinIzq");
        Body("PuertoDer", 0.1f, 0.2f, 1, estacion, "WinDer");

        var nave = Body("Nave", 0.3f, 0, 5, tag: "Player");
        nave.AddComponent<Rigidbody2D>();
        nave.AddComponent<Animator>();
        var player = nave.AddComponent<PlayerController>();
        player.estacionObj = estacion;
        // With the craft aligned straight above the station, the left sensor meets its port once
        // the craft's y drops below 1.7 (1 + 0.5 + 0.1 + 0.1). The hulls touch only below 1.3 (1 +
        // 0.3).
        player.winIzq = Body("SensorIzq", 0.1f, -0.2f, -0.5f, nave).AddComponent<WinIzqController>();
        player.winDer = Body("SensorDer", 0.1f, 0.2f, -0.5f, nave).AddComponent<WinDerController>();
        player.FuegoDer = Obj("FuegoDer", parent: nave).AddComponent<Animator>();
        player.FuegoIzq = Obj("FuegoIzq", parent: nave).AddComponent<Animator>();
        player.FuegoTrasero = Obj("FuegoTrasero", parent: nave).AddComponent<Animator>();
        player.FuegoTrasero2 = Obj("FuegoTrasero2", parent: nave).AddComponent<Animator>();
        player.FuegoDelantero = Obj("FuegoDelantero", parent: nave).AddComponent<Animator>();
        player.piezas = Obj("Piezas", parent: nave);
        // Starting the pieces inactive means Parts skips them, so they neither move nor appear in
        // the state line until Piezas is activated.
        player.piezas.SetActive(false);
        Pieza("PiezaIzq", player.piezas, 90, new Vector2(-1, 0.5f));
        Pieza("PiezaDer", player.piezas, -90, new Vector2(1, 0.5f));

        // The fragment has no collider, so it can never trigger OnTriggerEnter2D.
        var fragmento = Obj("Fragmento", 3, -3);
        fragmento.AddComponent<Rigidbody2D>();
        fragmento.AddComponent<fragmentoScript>().torqueInicial = 20;

        var camara = Obj("Camara");
        camara.AddComponent<Camera>().orthographicSize = 5;
        camara.AddComponent<cameracontroller>();
        var vcam = Obj("VCam");
        var seguir = vcam.AddComponent<virtualCameraController>();
        seguir.myVCam = vcam.AddComponent<CinemachineVirtualCamera>();
        seguir.A = nave;
        seguir.B = estacion;
        seguir.multiplier = 0.75f;

        player.cancion = Musica(60);
        player.pausePlayButtonImage = Obj("Pausa").AddComponent<Image>();
        // The image and pauseSprite share one sprite object, and playSprite is a separate one, so
        // tests can tell which is shown by comparing references.
        player.pausePlayButtonImage.sprite = player.pauseSprite = new Sprite();
        player.playSprite = new Sprite();
    }

    static void Pieza(string name, GameObject piezas, float torque, Vector2 velocity)
    {
        var pieza = Obj(name, parent: piezas);
        pieza.AddComponent<Rigidbody2D>();
        var script = pieza.AddComponent<piezasNave>();
        script.torqueInicial = torque;
        script.velocidadInicial = velocity;
    }
}
