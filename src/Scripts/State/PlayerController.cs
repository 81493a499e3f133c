/*
 * Drives one player's side-scrolling movement on a CharacterController from a configured axis and
 * keys. Each frame it reads jump and down presses, builds velocity from horizontal input and a
 * vertical speed under custom gravity, and moves. Pressing down while standing on a Platform drops
 * the player through it. Movement stops during a drop and once GameManager reports gameEnded;
 * power-ups change Speed and restore it with ResetSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    public string playerName;

    [SerializeField] private string horizontalAxis;
    [SerializeField] private KeyCode jumpButton;
    [SerializeField] private KeyCode downButton;
    [SerializeField] private LayerMask raycastMask;
    [SerializeField] float jumpHeight = 2.5f;
    [SerializeField] float timeToJumpApex = .4f;
    private float gravity;
    private float jumpForce;
    public float Speed { get; set; }
    const float baseSpeed = 4f;
    
    float yVelocity;

    bool jump;
    bool down;
    bool settingPos;
    bool gameWasStarted;

    Vector2 velocity = new Vector2();

    CharacterController controller;
    [SerializeField] Animator anim;

    Reparator rep;

    [SerializeField] private AudioSource aud;
    [SerializeField] private AudioClip jumpSound;
    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        controller = GetComponent<CharacterController>();
        rep = GetComponent<Reparator>();
    }

    void Start()
    {
        Speed = baseSpeed;
        gameWasStarted = false;
        // Gravity and jump speed come from the apex height and time. With 2.5 and 0.4, gravity is
        // 2 * 2.5 / 0.16 = 31.25 and jumpForce is 31.25 * 0.4 = 12.5, which reaches 2.5 units in
        // 0.4 s.
        gravity = 2 * jumpHeight / Mathf.Pow(timeToJumpApex, 2);
        jumpForce = Mathf.Abs(gravity) * timeToJumpApex;
    }

    void Update()
    {
        UpdateMovement();
        Move();
        UpdateAnimations();
    }

    void UpdateMovement()
    {
        // GetKeyDown is true only on the frame of the press, so each press gives one jump or drop
        // attempt.
        down = Input.GetKeyDown(downButton);
        jump = Input.GetKeyDown(jumpButton);
    }

    public void SetName(string newName)
    {
        playerName = newName;
    }

    void Move()
    {
        if (settingPos)
            return;

        if(GameManager.instance.gameEnded)
            return;
        
        // velocity is built before gravity and Jump update yVelocity, so those changes reach
        // controller.Move on the next frame.
        velocity = Vector3.right * Input.GetAxisRaw(horizontalAxis) * Speed + Vector3.up * yVelocity;

        if (rep.repairing)
        {
            transform.eulerAngles = Vector3.zero;
        } else {
            // Atan2(x, 0) is +90 or -90 degrees, turning the player to face right or left. With no
            // input the last facing is kept, and while repairing the rotation is forced to 0.
            if (Input.GetAxisRaw(horizontalAxis) != 0)
                transform.eulerAngles = Vector3.up * Mathf.Atan2(velocity.x, 0) * Mathf.Rad2Deg;
        }

        if (!controller.isGrounded)
        {
            yVelocity -= gravity * Time.deltaTime;
        }

        if (jump)
        {        
            Jump();
        }

        controller.Move(velocity * Time.deltaTime);

        // The position is lowered 1.5 units at once, and that same point is passed to Down. Down
        // holds settingPos, so Move is skipped until the player is within 0.1 units above the
        // point.
        if (down && IsAPlatformAboveMe())
        {
            StartCoroutine(Down(transform.position -= Vector3.up * 1.5f));
        }
    }

    IEnumerator Down(Vector3 pos)
    {
        settingPos = true;
        
        do{
            transform.position = Vector3.MoveTowards(transform.position, pos, 10);

            yield return new WaitForSeconds(0.02f);
        }
        while(transform.position.y - pos.y > 0.1f);

        settingPos = false;
        
    }

    void Jump()
    {
        // Only a grounded jump counts; presses in the air are dropped.
        if (controller.isGrounded)
        {
            yVelocity = jumpForce;
            anim.SetTrigger("jump");
            aud.PlayOneShot(jumpSound);
        }
    }

    public void ResetSpeed()
    {
        Speed = baseSpeed;
    }

    void UpdateAnimations()
    {
        anim.SetFloat("xSpeed", Input.GetAxisRaw(horizontalAxis));
        anim.SetBool("grounded", controller.isGrounded);
        anim.SetBool("Ended", GameManager.instance.gameEnded);

        // The first key press of any kind sets animator layer 1's weight to zero, once.
        if (Input.anyKeyDown && !gameWasStarted)
        {
            anim.SetLayerWeight(1, 0);
            gameWasStarted = true;
        }
    }

    public void OnVictory()
    {
        anim.SetTrigger("Victory");
    }

    public void OnDefead()
    {
        anim.SetTrigger("Defead");
    }

    bool IsAPlatformAboveMe()
    {
        // Casts 1.1 units downward on raycastMask, so the result is true only when the player
        // stands on, or just above, an object tagged Platform.
        if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, 1.1f, raycastMask))
        {
            if (hit.transform.CompareTag("Platform"))
                return true;
        }

        return false;
    }
}
