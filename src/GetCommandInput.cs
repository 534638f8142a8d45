/*
 * Gathers the player's fight commands into a queue and sends them as one combo. Commands come from
 * the keyboard on Windows, the virtual joystick and buttons on Android, and the move and attack
 * events. When the character faces left (negative x scale), Forward and BackWard are swapped, so
 * they stay relative to the enemy. After the first command is queued, a window of timeInCombo
 * seconds collects more. When the window closes, the whole queue goes to
 * PlayerController.OnPlayAnim and is cleared. Input is ignored during a skill or a fall, and a
 * fall empties the queue. Flip turns the character toward the enemy every frame.
 */
using System;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetCommandInput : MonoBehaviour
{
    /// <summary>
    /// Counts down only while commands are queued. With 0.4, a command at 0 s and another at 0.3 s
    /// are sent together at about 0.4 s.
    /// </summary>
    public float timeInComboCount;
    public List<Command> coms;
    /// <summary>
    /// lastInput latches the joystick sector so a held direction is queued once. lastATInput and
    /// lastKickInput do the same for the punch and kick buttons.
    /// </summary>
    private Command lastInput = Command.None;
    private Command lastATInput = Command.None;
    private Command lastKickInput = Command.None;
    private bool isCanPlayNextAnim;
    private SkillState skillState;
    private PlayerController controller;
    private Transform enemy;
    public float timeInCombo = 0.4f;
    private System.Action<object> A_OnGetInputAttack;
    private System.Action<object> A_OnGetInputMove;
    private System.Action<object> A_OnGetMoveUp;
    /// <summary>
    /// Set by move events and by any joystick tilt, and cleared only by the move-up event. Update
    /// uses it to queue a held direction again after a combo plays.
    /// </summary>
    private bool isPointerDown;
    private List<Command> curInput;
    /// <summary>
    /// Raised when a combo is sent and consumed on the next Update.
    /// </summary>
    private bool isNextAnim;
    private float angle;
    public bool isTest;

    private void Start()
    {
        coms = new List<Command>();
        curInput = new List<Command>();
        timeInComboCount = timeInCombo;
        skillState = GetComponent<SkillState>();
        controller = GetComponent<PlayerController>();
        if (!isTest)
        {
            // Looked up once. ChangeEnemy replaces it later.
            enemy = GameObject.FindGameObjectWithTag("Enemy").transform;
        }
        
        // Kept in fields so OnDestroy can remove the same delegate instances it registered.
        A_OnGetInputAttack = new Action<object>(OnGetAttackInput);
        A_OnGetInputMove = new Action<object>(OnGetMoveInput);
        A_OnGetMoveUp = new Action<object>(OnGetMoveUpInput);
        this.RegisterListener(EventID.OnAttackInput,A_OnGetInputAttack);
        this.RegisterListener(EventID.OnMoveInput,A_OnGetInputMove);
        this.RegisterListener(EventID.OnMoveInputUp,A_OnGetMoveUp);
        
    }

    private void Update()
    {
        if (!skillState.isUsingSkill && !skillState.isFallOver)
        {
            // Right after a combo plays, a still-held stick direction is queued again, so holding
            // forward keeps feeding forward into each new combo.
            if (isNextAnim)
            {
                isNextAnim = false;
                if (isPointerDown)
                {
                    AddCommandInDownPointer();
                }
            }
            // The keyboard is read only on Windows and the joystick only on Android. On other
            // platforms, commands arrive only through the event handlers.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                GetCommand();
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                GetCommandAndroid();
            }

            if (!isTest)
            {
                Flip();
            }
            
            // Once the count reaches zero, the flag is raised and the count is refilled in the
            // same frame, and the queue is sent below.
            if (timeInComboCount <= 0)
            {
                isCanPlayNextAnim = true;
                timeInComboCount = timeInCombo;
            }
            else
            {
                isCanPlayNextAnim = false;
                if (coms.Count > 0)
                {
                    // An empty queue leaves the count full, so the window only starts with the
                    // first command.
                    timeInComboCount -= Time.deltaTime;
                }
            }
            
            if (isCanPlayNextAnim)
            {
                if (coms.Count > 0)
                {
                    PlayAnim();
                    ResetCombo();
                }
            }
        }
        else if (skillState.isFallOver)
        {
            // Dropping the queue on a fall stops stale commands from firing after getting up.
            ResetCombo();
        }
        
    }

    private void AddCommandInDownPointer()
    {
        if (lastInput != Command.None)
        {
            // lastInput holds the unmirrored joystick sector. Here it is mirrored the same way
            // GetCommandAndroid mirrors it when facing left.
            if (transform.localScale.x > 0)
            {
                coms.Add(lastInput);
            }
            else
            {
                switch (lastInput)
                {
                    case Command.Up:
                        coms.Add(Command.Up);
                        break;
                    case Command.BackWard:
                        coms.Add(Command.Forward);
                        break;
                    case Command.Forward:
                        coms.Add(Command.BackWard);
                        break;
                    case Command.UpForward:
                        coms.Add(Command.UpBackward);
                        break;
                    case Command.UpBackward:
                        coms.Add(Command.UpForward);
                        break;
                    case Command.Block:
                        coms.Add(Command.Block);
                        break;
                    case Command.None:
                        break;
                    default:
                        break;
                }
            }
        }
    }

    private void OnGetMoveInput(object input)
    {
        // The pointer is marked down even when the input is ignored, so a later release still
        // clears it.
        isPointerDown = true;
        if (!skillState.isUsingSkill && !skillState.isFallOver)
        {
            // The payload must be a List<Command>, or the cast throws. A null list queues nothing.
            List<Command> tmp = (List<Command>)input;
            curInput.Clear();
            if (tmp != null)
            {
                foreach (Command item in tmp)
                {
                    if (transform.localScale.x > 0)
                    {
                        coms.Add(item);
                        curInput.Add(item);
                    }
                    else
                    {
                        // Only Forward and BackWard are swapped on this path. Every other command,
                        // diagonals included, is queued as sent.
                        if (item == Command.Forward)
                        {
                            coms.Add(Command.BackWard);
                            curInput.Add(Command.BackWard);
                        }
                        else if (item == Command.BackWard)
                        {
                            coms.Add(Command.Forward);
                            curInput.Add(Command.Forward);
                        }
                        else
                        {
                            coms.Add(item);
                            curInput.Add(item);

                        }
                    }
                }

            }
        }
        
    }

    private void OnGetMoveUpInput(object input)
    {
        // Releasing clears the latch, so tilting the same way again queues a new command.
        isPointerDown = false;
        curInput.Clear();
        lastInput = Command.None;
    }

    private void OnGetAttackInput(object input)
    {
        if (!skillState.isUsingSkill && !skillState.isFallOver)
        {
            // The payload is cast to Command and queued without mirroring.
            coms.Add((Command) input);
        }
        
    }

    void PlayAnim()
    {
        if (skillState.isFallOver)
        {
            ResetCombo();
            return;
        }

        Combo combo = new Combo()
        {
            coms = coms,
        };

        // Only the first queued command is checked. A block-led or jump-led combo is not sent when
        // the environment forbids it, and Update's ResetCombo then drops the whole queue.
        if (EnvironmentController.ins.isCantBlock)
        {
            if (combo.coms[0] == Command.Block)
            {
                return;
            }
        }

        if (EnvironmentController.ins.isCantJump)
        {
            if (combo.coms[0] == Command.Up || combo.coms[0] == Command.UpForward || combo.coms[0] == Command.UpBackward)
            {
                return;
            }
        }

        // Tells the next Update to queue the held direction again.
        isNextAnim = true;
        
        controller.OnPlayAnim(combo);
    }
    
    public void ResetCombo()
    {
        timeInComboCount = timeInCombo;
        coms.Clear();
        // The latch is kept while the stick is still tilted, so that direction is not queued again
        // by GetCommandAndroid. It clears only once the stick is centred.
        if (ETCInput.GetAxis("Horizontal") == 0 && ETCInput.GetAxis("Vertical") == 0)
        {
            lastInput = Command.None;
        }
    }

    void GetCommand()
    {
        // A and D are mapped by facing. Facing right, A is backward; facing left, A is forward. W,
        // S, J and K are never mirrored, and GetKeyDown adds each once per press.
        if (transform.localScale.x>0)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                coms.Add(Command.BackWard);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                coms.Add(Command.Forward);
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.D))
            {
                coms.Add(Command.BackWard);
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                coms.Add(Command.Forward);
            }
        }
        
        if (Input.GetKeyDown(KeyCode.W))
        {
            coms.Add(Command.Up);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            coms.Add(Command.Down);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            coms.Add(Command.Attack);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            coms.Add(Command.Kick);
        }
    }

    void GetCommandAndroid()
    {
        float horizontal = ETCInput.GetAxis("Horizontal");
        float vertical = ETCInput.GetAxis("Vertical");
        Vector2 direction = new Vector2(horizontal, vertical);
        if (horizontal != 0 || vertical != 0)
        {
            isPointerDown = true;
            // SignedAngle goes from the stick direction to the right vector. Straight up gives -90
            // and straight down gives +90, which is why the upward sectors below are negative.
            angle = Vector2.SignedAngle(direction, Vector2.right);

            // Forward covers -22.5 to 67.5: right gives 0, and right-and-down at 45 still counts.
            // UpForward, Up and UpBackward cover -22.5 to -157.5. Backward covers the rest of the
            // left side. The band from 67.5 to 112.5, stick mostly down, falls through to Block.
            if ((0 <= angle && angle <= 67.5f) || (angle > -22.5f && angle < 0))
            {
                Debug.Log("Forward AAAAAAAAAAAAAAAA");

                // Each sector queues its command once on entry. This method never clears the latch
                // itself; ResetCombo clears it when the stick is centred, and the move-up event
                // clears it on release.
                if (lastInput != Command.Forward)
                {
                    lastInput = Command.Forward;
                    if (transform.localScale.x > 0)
                    {
                        coms.Add(Command.Forward);
                    }
                    else
                    {
                        coms.Add(Command.BackWard);
                    }
                }

            }
            else if (angle <= -22.5f && angle > -55.5f)
            {
                if (lastInput != Command.UpForward)
                {
                    lastInput = Command.UpForward;
                    if (transform.localScale.x > 0)
                    {
                        coms.Add(Command.UpForward);
                    }
                    else
                    {
                        coms.Add(Command.UpBackward);
                    }
                }
            }
            else if (angle <= -55.5 && angle > -125f)
            {
                if (lastInput != Command.Up)
                {
                    lastInput = Command.Up;
                    coms.Add(Command.Up);
                }
            }
            else if (angle <= -125 && angle > -157.5f)
            {
                if (lastInput != Command.UpBackward)
                {
                    lastInput = Command.UpBackward;
                    if (transform.localScale.x > 0)
                    {
                        coms.Add(Command.UpBackward);
                    }
                    else
                    {
                        coms.Add(Command.UpForward);
                    }
                }
            }
            else if ((-180 <= angle && angle <= -157.5f) || (180 >= angle && angle > 112.5f))
            {
                if (lastInput != Command.BackWard)
                {
                    lastInput = Command.BackWard;
                    if (transform.localScale.x > 0)
                    {
                        coms.Add(Command.BackWard);
                    }
                    else
                    {
                        coms.Add(Command.Forward);
                    }
                }
            }
            else
            {
                if (lastInput != Command.Block)
                {
                    lastInput = Command.Block;
                    if (transform.localScale.x > 0)
                    {
                        coms.Add(Command.Block);
                    }
                    else
                    {
                        coms.Add(Command.Block);
                    }
                }
            }



        }

        // Each button press adds one command. GetButtonUp resets that button's latch so it can
        // fire again.
        if (ETCInput.GetButton("Punch"))
        {
            if (lastATInput != Command.Attack)
            {
                coms.Add(Command.Attack);
                lastATInput = Command.Attack;
            }
        }
        else if (ETCInput.GetButtonUp("Punch"))
        {
            lastATInput = Command.None;
        }
        if (ETCInput.GetButton("Kick"))
        {
            if (lastKickInput != Command.Kick)
            {
                coms.Add(Command.Kick);
                lastKickInput = Command.Kick;
            }
        }
        else if (ETCInput.GetButtonUp("Kick"))
        {
            lastKickInput = Command.None;
        }

    }

    private void Flip()
    {
        // At or left of the enemy, the character faces right with x scale 1; otherwise it faces
        // left. Any other scale on this object is overwritten every frame.
        float hi = transform.position.x - enemy.position.x;
        if (hi <= 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    private void OnDestroy()
    {
        this.RemoveEvent(EventID.OnAttackInput,A_OnGetInputAttack);
        this.RemoveEvent(EventID.OnMoveInput,A_OnGetInputMove);
        this.RemoveEvent(EventID.OnMoveInputUp,A_OnGetMoveUp);
    }

    public void ChangeEnemy(GameObject obj)
    {
        // Called by BossModeController so facing tracks the newly placed boss.
        enemy = obj.transform;
    }
}
