// The host's part: builds the objects of each scene that the scripts load, since scenes are not
// written, and plays the game with forward and run held.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float FrameTime = 1f / 64;
    static TMP_Text score, lives;

    public static void Register()
    {
        Engine.scenes["Abertura"] = () => new GameObject("Abertura").AddComponent<inicial>();
        Engine.scenes["Camerafase01"] = () => new GameObject("Camerafase01").AddComponent<CameraFase01>();
        Engine.scenes["Final"] = () => new GameObject("Final").AddComponent<Final>();
        Engine.scenes["fase01"] = () =>
        {
            GameObject player = Level<Player>();
            Item("Inimigo", 45).AddComponent<Inimigo>().player = player.transform;
        };
        Engine.scenes["fase02"] = () => Level<PlayerFase02>();
    }

    /// <summary>
    /// A level: the main camera, the player with all that its script reads, and on its walking line
    /// 30 collectibles, one "dano" and one "vida".
    /// </summary>
    static GameObject Level<T>() where T : MonoBehaviour, new()
    {
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject body = new GameObject("Player");
        body.AddComponent<CharacterController>();
        body.AddComponent<Animator>();
        body.AddComponent<AudioSource>();
        dynamic player = body.AddComponent<T>();
        GameObject won = Panel("Ganhou");
        won.AddComponent<ganhou>();
        player.Ganhou = won;
        player.Perdeu = Panel("Perdeu");
        player.HUD_SCORE = score = new TMP_Text();
        player.HUD_VIDA = lives = new TMP_Text();
        player.timeText = new TMP_Text();
        player.dano = new AudioClip { name = "dano" };
        player.coletavel = new AudioClip { name = "coletavel" };
        player.vida = new AudioClip { name = "vida" };
        for (int i = 1; i <= 30; i++)
        {
            Item("coletaveis", 2 * i);
        }
        Item("dano", 11);
        Item("vida", 21);
        return body;
    }

    static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>A tagged collider on the walking line, at z.</summary>
    public static GameObject Item(string tag, float z)
    {
        GameObject item = new GameObject(tag) { tag = tag };
        item.transform.position = new Vector3(0, 0, z);
        item.AddComponent<Collider>();
        return item;
    }

    public static void Main()
    {
        Register();
        Input.axes["Vertical"] = 1;
        Input.keys.Add(KeyCode.W);
        Input.keys.Add(KeyCode.LeftShift);
        SceneManager.LoadScene("Abertura");
        string scene = null;
        int openings = 0;
        while (openings < 2)
        {
            Engine.Frame(FrameTime);
            if (Engine.scene == scene)
            {
                continue;
            }
            if (scene != null && scene.StartsWith("fase"))
            {
                Console.WriteLine($"{scene} ends: score {score.text}, lives {lives.text}");
            }
            scene = Engine.scene;
            Console.WriteLine($"{Engine.time:0.0} s: {scene}");
            if (scene == "Abertura")
            {
                openings++;
            }
        }
    }
}
