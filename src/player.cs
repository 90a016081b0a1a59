/*
 * Runs the first-person character of "fase01". Each frame, Update turns keyboard input into
 * CharacterController movement, turns the body and camera with the mouse, writes score and lives
 * to the HUD, and then tests for loss and victory. OnTriggerEnter reacts to tagged objects:
 * pickups, damage, extra lives, water and enemies. Zero lives or an expired countdown show the
 * Perdeu panel and reload "fase01" five seconds later. Reaching 30 points shows Ganhou and loads
 * "Camerafase01" after the same delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine;

public class Player : MonoBehaviour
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
    /// Static, so lives carry over scene loads. They are reset to 5 whenever the level is left: on
    /// the restart paths and on the win, so a new game starts with 5.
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
        // The first tick comes one second after Start and repeats every second, so timeLeft drops
        // by one per real second.
        InvokeRepeating("Countdown", 1f, 1f);
    }

    void Update()
    {
        // Whole minutes plus two-digit seconds; timeLeft 59 shows "0:59".
        timeText.text = ((int)(timeLeft / 60)).ToString() + ":" + (timeLeft % 60).ToString("00");
        // Movement input is only read while grounded, so a jump keeps its horizontal velocity and
        // only gravity changes y until landing.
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
                // Without Shift, speed is forced back to 1 regardless of the inspector value.
                speed = 1f;
            }

            moveDirection = new Vector3(x, 0, z);
            moveDirection = transform.TransformDirection(moveDirection);

            if (isRunning)
            {
                // Sprinting multiplies by runSpeed and then doubles it, so runSpeed 12 gives an
                // effective 24.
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
        EndGame();
        // Resetting life before the yield keeps GameOver from starting another restart on each
        // following frame of the wait.
        life = 5;
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("fase01");
    }


    IEnumerator ProximaFase()
    {
        Ganhou.SetActive(true);
        yield return new WaitForSeconds(5);
        life = 5;
        SceneManager.LoadScene("Camerafase01");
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
            // Water drops life straight to zero and is not destroyed; the next Update's GameOver
            // then begins the restart.
            life = 0;
        }

        // Touching an enemy costs one life, like a damage object, and removes the enemy.
        if (other.gameObject.CompareTag("Inimigo"))
        {
            Debug.Log("BATEUUUU");
            GetComponent<AudioSource>().PlayOneShot(dano);
            life--;
            Destroy(other.gameObject);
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
        // Ganhou becomes active as soon as ProximaFase starts, so the exact-30 check cannot start
        // a second win.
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
            // Cancelling the repeat stops further ticks from starting TempoEsgotado again.
            CancelInvoke("Countdown");
            StartCoroutine(TempoEsgotado());
        }
    }
    IEnumerator TempoEsgotado()
    {
        EndGame();
        life = 5;
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("fase01");
    }
    void EndGame()
    {
        Perdeu.SetActive(true);
    }


}
