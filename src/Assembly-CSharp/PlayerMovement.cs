using MLAPI;
using MLAPI.NetworkedVar;
using UnityEngine;

public class PlayerMovement : NetworkedBehaviour
{
    public Rigidbody2D rb;
    public float moveSpeed = 5f;
    Vector2 movement;
    private soundController soundController;
    public Animator skinAnim;

    // The role of the player: -1: unnassigned (other), 0: player 1, 1: player 2.
    public NetworkedVarInt role = new NetworkedVarInt(-1);
    /// <summary>
    /// The last role acted on; a change in role drives StartLevel or StopLevel.
    /// </summary>
    private int localRole = -1;
    // Indicates if this player won the game.
    public NetworkedVarBool victory = new NetworkedVarBool(false);
    // Indicates this player is ready to go.
    public NetworkedVarBool ready = new NetworkedVarBool(new NetworkedVarSettings { WritePermission = NetworkedVarPermission.OwnerOnly }, false);

    //Determines if this player is active in the scene or just sitting there (enables or not the movement)
    public bool isActive;

    private int local2PPlayerIndex = -1; //If this instance is local and controlled by the player, contains the index [0;2[ of the player.

    void Start()
    {
        soundController = GameObject.Find("SoundManager").GetComponent<soundController>();
    }

    void StartLevel()
    {
        Debug.Log("StartLevel");
        isActive = true;
        LevelController lc = FindObjectOfType<LevelController>();
        // The role indexes spawns, so it must be 0 or 1 and the level needs two spawn points.
        transform.position = lc.spawns[role.Value].position;
        localRole = role.Value;
        FindObjectOfType<HudController>().ShowNothing();
        // Only the owner may write ready; the host reads it before it checks for victory.
        ready.Value = true;
        soundController.restartMusic();
    }

    void StopLevel()
    {
        Debug.Log("StopLevel");
        isActive = false;
        localRole = -1;
        ready.Value = false;
        FindObjectOfType<HudController>().ShowVictory();
        soundController.winGame();
    }

    // Update is called once per frame
    void Update()
    {
        if (IsLocalPlayer)
        {
            // Only the local player reacts to role changes.
            if (role.Value != localRole)
            {
                //by checking the progress of the level, we can determine whether this message comes before or after a scene change
                if (role.Value != -1)
                {
                    // A role that arrives before the level scene loads is retried on later frames,
                    // because localRole stays unchanged.
                    if (FindObjectOfType<LevelController>() != null)
                    {
                        StartLevel();
                    }
                }
                else
                {
                    StopLevel();
                }
            }

        }

        //each player has 2 characters, this flag determines if this instance is not the one that is controlled by this player
        bool notControlled = false;
        LevelController lc = FindObjectOfType<LevelController>();
        if (lc != null)
        {
            int controlledPlayerId = lc.GetLocal2PControlledPlayer();
            // In local two-character mode, the character whose index differs from the controlled
            // one skips input.
            notControlled = (controlledPlayerId != -1 && controlledPlayerId != local2PPlayerIndex);
        }

        if (notControlled)
        {
            FindObjectOfType<HudController>().ShowNothing();
            return;
        }

        if (isActive || !MainController.Singleton.waitAllPlayers)
        {
            movement.x = Input.GetAxisRaw("Horizontal");
            movement.y = Input.GetAxisRaw("Vertical");

            isMoving(movement.x, movement.y);

            if (role.Value == -1)
            {
                FindObjectOfType<HudController>().ShowMissingPlayer();
            }
        }
    }

    void FixedUpdate()
    {
        if (isActive || !MainController.Singleton.waitAllPlayers)
        {
            // Moves by speed times the fixed step, for example 5 units per second at full input.
            rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
        }
    }

    public void isMoving(float x, float y)
    {
        if (movement.x != 0 || movement.y != 0)  { soundController.isMoving(this, true); } else {soundController.isMoving(this , false);}

        int oldDirection = skinAnim.GetInteger("Direction");

        skinAnim.enabled = true;

        // Vertical input wins over horizontal: positive y sets 0, negative y 1, positive x 2,
        // negative x 3; no input disables the animator.
        if (movement.y > 0)
        {
            skinAnim.SetInteger("Direction", 0);
        }
        else if (movement.y < 0)
        {
            skinAnim.SetInteger("Direction", 1);
        }
        else if (movement.x > 0)
        {
            skinAnim.SetInteger("Direction", 2);
        }
        else if (movement.x < 0)
        {
            skinAnim.SetInteger("Direction", 3);
        }
        else
        {
            skinAnim.enabled = false;
        }

        // The trigger fires only when the direction value actually changes.
        if (oldDirection != skinAnim.GetInteger("Direction"))
        {
            skinAnim.SetTrigger("ChangeDirection");
        }
    }

    public int GetLocal2PPlayerIndex()
    {
        return local2PPlayerIndex;
    }

    public void SetLocal2PPlayerIndex(int iPlayerIndex)
    {
        local2PPlayerIndex = iPlayerIndex;
    }
}
