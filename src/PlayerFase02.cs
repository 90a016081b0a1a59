/*
 * Runs a first-person character in "fase02". Update reads keyboard input, moves the
 * CharacterController, applies mouse look, refreshes the HUD and then checks the lose and win
 * conditions every frame. OnTriggerEnter changes score and life on contact. Update turns these
 * into a restart of "fase02" when life reaches zero, or the "Final" scene at 30 points. Countdown
 * runs on its own timer, and when time runs out it shows the same lose panel and restarts the
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine;

public class PlayerFase02 : MonoBehaviour
{
    public float speed = 1.0F;
    public float runSpeed = 12.0f;
    public float jumpSpeed = 8.0F;
    public float gravity = 20.0F;
    public float rotateSpeed = 2.0f;
    private Vector3 moveDirection = Vector3.zero;

    public float totalTime = 60f;
    public GameObject Ganhou;
    public GameObject Perdeu;
    /// <summary>
    /// Static, so its value outlives scene loads. Each coroutine that leaves the level sets it back
    /// to 5.
    /// </summary>
    private static int life = 5;
    public TMP_Text HUD_SCORE;
    public TMP_Text HUD_VIDA;
    private int score;
    private CharacterController controller;
    private float rotateX;
    private float rotateY;
    public AudioClip dano;
    public AudioClip coletavel;
    public AudioClip vida;

    public float timeLeft;

    public TMP_Text timeText;

    private Animator animator;

    private bool isRunning;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        animator = GetComponent<Animator>();
        Cursor.visible = false;
        timeLeft = totalTime;
        // Countdown first runs one second after Start and then once per second, so the default 60
        // seconds run out after about a minute.
        InvokeRepeating("Countdown", 1f, 1f);
    }

    void Update()
    {
        // Shows minutes and zero-padded seconds; for example, timeLeft 75 shows "1:15".
        timeText.text = ((int)(timeLeft / 60)).ToString() + ":" + (timeLeft % 60).ToString("00");
        // Input only reshapes moveDirection on the ground, so in the air the last horizontal
        // velocity is kept while gravity keeps building on y.
        if (controller.isGrounded)
        {
            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
            {
                animator.SetBool("Andando", true);
            }
            else
            {
                animator.SetBool("Andando", false);
            }

            if (Input.GetKey(KeyCode.LeftShift))
            {
                isRunning = true;
                speed = runSpeed;
            }
            else
            {
                isRunning = false;
                // On the ground without Shift, speed is reset to 1, overriding whatever value the
                // inspector gave it.
                speed = 1f;
            }

            moveDirection = new Vector3(x, 0, z);
            moveDirection = transform.TransformDirection(moveDirection);

            if (isRunning)
            {
                // Running scales by runSpeed and again by 2, so with runSpeed 12 the input axes
                // become 24 units per second.
                moveDirection *= speed * 2f;
                animator.SetBool("Correndo", true);
            }
            else
            {
                moveDirection *= speed;
                animator.SetBool("Correndo", false);
            }

            if (Input.GetButton("Jump"))
            {
                moveDirection.y = jumpSpeed;
            }

        }

        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);

        rotateX += Input.GetAxis("Mouse X") * rotateSpeed;
        transform.localEulerAngles = new Vector3(0, rotateX, 0);
        // Pitch builds up like yaw, but the total is clamped to straight up or down, and the
        // camera's absolute angle is written each frame.
        rotateY += Input.GetAxis("Mouse Y") * rotateSpeed;
        rotateY = Mathf.Clamp(rotateY, -90, 90);
        Camera.main.transform.localRotation = Quaternion.Euler(-rotateY, 0f, 0f);

        HUD_SCORE.text = score.ToString();
        HUD_VIDA.text = life.ToString();

        GameOver();
        Venceu();
    }
    IEnumerator ReiniciarFase()
    {
        // Setting life to 5 before the wait ends the life <= 0 condition, so GameOver starts this
        // coroutine only once while the lose panel shows.
        EndGame();
        life = 5;
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("fase02");
    }


    IEnumerator ProximaFase()
    {
        Ganhou.SetActive(true);
        yield return new WaitForSeconds(5);
        life = 5;
        SceneManager.LoadScene("Final");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("coletaveis"))
        {
            GetComponent<AudioSource>().PlayOneShot(coletavel);
            score++;
            Destroy(other.gameObject);
        }

        if (other.gameObject.CompareTag("dano"))
        {
            GetComponent<AudioSource>().PlayOneShot(dano);
            life--;
            Destroy(other.gameObject);
        }

        if (other.gameObject.CompareTag("vida"))
        {
            GetComponent<AudioSource>().PlayOneShot(vida);
            life++;
            Destroy(other.gameObject);
        }

        if (other.gameObject.CompareTag("agua"))
        {
            life = 0;
        }
    }

    void GameOver()
    {
        if (life <= 0)
        {
            StartCoroutine(ReiniciarFase());
        }
    }

    void Venceu()
    {
        // ProximaFase activates Ganhou immediately, which makes this check false on later frames,
        // so the win coroutine starts once.
        if (score == 30 && !Ganhou.activeSelf)
        {
            StartCoroutine(ProximaFase());
        }
    }

    void Countdown()
    {
        timeLeft--;
        if (timeLeft <= 0)
        {
            CancelInvoke("Countdown");
            StartCoroutine(TempoEsgotado());
        }
    }
    IEnumerator TempoEsgotado()
    {
        EndGame();
        life = 5;
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("fase02");
    }
    void EndGame()
    {
        Perdeu.SetActive(true);
    }


}
