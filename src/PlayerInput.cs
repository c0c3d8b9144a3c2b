/*
 * Turns keyboard arrows and on-screen joystick or button events into movement, jump, aim-up and
 * shoot flags on one PlayerCrl. Each frame, Update checks control, death, stun and win, reads the
 * keys, and hands Player.Move a direction of -1, 0 or 1 built from _rightPressed and _leftPressed.
 * The UI handlers and key handlers all write those two flags and ask Player to switch animation,
 * and the movement handlers return early while the player is dead, stunned or has won. IsShootUp
 * is pushed to Player.SetTargetAnim each time it is written.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    public static PlayerInput Ins;
    public PlayerCrl Player;

    public float MoveSpeed = 1f;
    public float GetBackSpeed = 3f;

                
    public bool _rightPressed;
    public bool _leftPressed;
               
    private float _inputValue;
    public bool CanCrl;
    public bool Getleft;
    public bool GetRight;
    public bool IsShoot;
    public Transform Thumb;
    public Transform ThumbFake;
    public Transform JoyStick;

    /// <summary>
    /// IsLeft, IsRight and IsUp remember the last button event, so repeated down or up calls only
    /// act once until the state changes.
    /// </summary>
    public bool IsLeft;
    public bool IsRight;
    public bool IsUp;
    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        CanCrl = true;
    }

    /// <summary>
    /// Clears every direction and aim flag, then calls the release handlers so Player is told to go
    /// idle and stop aiming up. While the player is dead, stunned or has won, the move-release
    /// handlers return before playing idle.
    /// </summary>
    public void ResetInput()
    {
        _rightPressed = false;
        _leftPressed = false;
        CanCrl = true;
        Getleft = false;
        GetRight = false;
        IsLeft = false;
        IsRight = false;
        IsUp = false;
        IsShoot = false;
        IsShootUp = false;
        MoveRight_Up();
        MoveLeft_Up();
        UpUp();
        ShootUp();
    }
    private void Update()
    {
        if (!CanCrl)
        {
            return;
        }
        if (Player.IsDie)
        {
            return;
        }

        // While stunned, only key releases are handled, so a key let go during the stun does not
        // leave its direction stuck on afterwards. In this state MoveLeft_Up and MoveRight_Up
        // clear just the flag.
        if (Player.IsStun)
        {
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                MoveRight_Up();
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                MoveLeft_Up();
            }
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                UpUp();
            }
            return;
        }

        // On a win all input is wiped every frame, so nothing held carries over.
        if (Player.IsWin)
        {
            ResetInput();
            return;
        }
        InputKeyArrow();
       // Axis1 gives an instant -1, 0 or 1 with no ramp.
       Player.Move(Axis1());
    }

    public bool IsShootUp;
    /// <summary>
    /// Maps the joystick thumb's local position to actions. Above y 90, or with the up arrow held,
    /// the player stops and aims up, and the display thumb is pinned at (0, 80). Otherwise an x
    /// beyond ±30 moves right or left, anything inside that dead zone stops, and aim-up is turned
    /// off. For example, (45, 20) moves right and (10, -40) stops.
    /// </summary>
    public void CheckJoystick()
    {
        if (Thumb.localPosition.y > 90 || Input.GetKey(KeyCode.UpArrow))
        {
            ThumbFake.localPosition = new Vector3(0,80);
            // ResetInput sets IsShootUp to false, so it has to run before the flag is set to true.
            ResetInput();
            IsShootUp = true;
            Player.SetTargetAnim(IsShootUp);
            return;
        }

        if (Thumb.localPosition.y > 0 && Thumb.localPosition.y <= 90)
        {
            ThumbFake.localPosition = Thumb.localPosition;
            if (Thumb.localPosition.x > 30)
            {
                BtnRight_Down();
            }
            else if (Thumb.localPosition.x < -30)
            {
                BtnLeft_Down();
            }
            else
            {
                ResetInput();
            }
            IsShootUp = false;
            Player.SetTargetAnim(IsShootUp);
        }
        else
        {
            // Below the centre line the display thumb is flattened onto y 0 and follows only x.
            ThumbFake.localPosition = new Vector3(Thumb.localPosition.x,0);
            if (Thumb.localPosition.x > 30)
            {
                BtnRight_Down();
            }
            else if (Thumb.localPosition.x < -30)
            {
                BtnLeft_Down();
            }
            else
            {
                ResetInput();
            }
            IsShootUp = false;
            Player.SetTargetAnim(IsShootUp);

        }
    }
    


    /// <summary>
    /// Order matters when both arrows are held: the left checks run after the right ones, so
    /// MoveLeftGet wins and the player moves left. The up-arrow check comes last, so it overrides
    /// the IsShootUp = false written by the move handlers.
    /// </summary>
    private void InputKeyArrow()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            Jump();
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            MoveRightGet();
        }
        
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
         MoveRightDown();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            MoveRight_Up();
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            MoveLeftGet();
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MoveLeft_Down();
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            MoveLeft_Up();
        }  
        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            Jump();
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            IsShootUp = true;
            Player.SetTargetAnim(IsShootUp);
        }
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            IsShootUp = false;
            Player.SetTargetAnim(IsShootUp);
        }
    }

    public void UpGet()
    {
        IsShootUp = true;
        Player.SetTargetAnim(IsShootUp);
    }

    public void UpUp()
    {
        IsShootUp = false;
        Player.SetTargetAnim(IsShootUp);
    }
    
    
    
    /// <summary>
    /// Returns 1 for right only, -1 for left only, and 0 for both or neither.
    /// </summary>
    private float Axis1()
    {
        var x = 0;
        if (_rightPressed && _leftPressed)
        {
            x = 0;
        }
        else if (_rightPressed)
        {
            x = 1;
        }
        else if (_leftPressed)
        {
            x = -1;
        }
        else
        {
            x = 0;
        }
        return x;
    }

    /// <summary>
    /// Ramped version of the axis. While one direction is held, _inputValue moves toward it at
    /// MoveSpeed per second, clamped to -1..1. With neither held it drifts back toward 0 at
    /// GetBackSpeed and snaps to 0 once within 0.05. Holding both gives x 0, so the value stays
    /// put. Example: MoveSpeed 1 held right for 0.5 s gives 0.5; after release, GetBackSpeed 3
    /// brings it to 0.05 in about 0.15 s.
    /// </summary>
    private float Axis()
    {
        var brake = false;
        var x = 0;
        if (_rightPressed && _leftPressed)
        {
            x = 0;
        }
        else if (_rightPressed)
        {
            x = 1;
        }
        else if (_leftPressed)
        {
            x = -1;
        }
        else
        {
            brake = true;
        }

        if (brake)
        {
            if (Mathf.Abs(_inputValue) >= 0.05f)
            {
                var dir = _inputValue > 0 ? -1 : 1;
                _inputValue += Time.deltaTime * GetBackSpeed * dir;
            }
            else
            {
                _inputValue = 0;
            }
        }
        else
        {
            _inputValue += Time.deltaTime * x * MoveSpeed;
            _inputValue = Mathf.Clamp(_inputValue, -1, 1);
        }
        return _inputValue;
    }

    public void Jump()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }
        Player.Jump();
    }
    
    public void ShootUp()
    {
        if (Player.IsStun)
        {
            return;
        }
        IsShoot = false;
    }

    public void ShootDown()
    {
        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }
        // Tutorial defaults to 1, so it counts as on until stored otherwise. A shot at step 3
        // calls Tut1Step4.
        if (PlayerPrefs.GetInt("Tutorial",1) == 1 && Tutorial.Ins.Step ==3)
        {
            Tutorial.Ins.Tut1Step4();
        }
        IsShoot = true;
    }
    public void BtnLeft_Down()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }

        // Repeated calls while already going left do nothing, so ConfirmAnimation runs only on the
        // change.
        if (!IsLeft)
        {
            IsLeft = true;
            IsRight = false;
            IsUp = false;
            _leftPressed = true;
            _rightPressed = false;
            Player.ConfirmAnimation();
        }

    }

    public void BtnRight_Down()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }
        if (!IsRight)
        {
            IsRight = true;
            IsLeft = false;
            IsUp = false;
            _rightPressed = true;
            _leftPressed = false;
            Player.ConfirmAnimation();
        }

    }

    public void BtnLeft_Up()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }

        // Stops both directions at once and loops the idle animation. IsUp keeps repeated release
        // calls from replaying it.
        if (!IsUp)
        {
            IsUp = true;
            IsLeft = false;
            IsRight = false;
            _leftPressed = false;
            _rightPressed = false;
            if (!_rightPressed)
            {
                Player.PlayAnimation(PlayerConstant.AnimIdle, true);   
            }
            
        }
    }

    public void BtnRight_Up()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }
        
        if (!IsUp)
        {
            IsUp = true;
            IsLeft = false;
            IsRight = false;
            _rightPressed = false;
            _leftPressed = false;
            if (!_leftPressed)
            {
                Player.PlayAnimation(PlayerConstant.AnimIdle, true);   
            }
        }
    }
    
    public void MoveLeftGet()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }

        // Called every frame the left arrow is held. It forces right and aim-up off, and it
        // restarts the animation through ConfirmAnimation only when Player's skeleton is not
        // already playing the move animation.
        GetRight = false;
        IsShootUp = false;
        Player.SetTargetAnim(IsShootUp);
        
        Getleft = true;
        if (Getleft && !GetRight)
        {
            _rightPressed = false;
            _leftPressed = true;
            if (Player.Ske.AnimationName != PlayerConstant.AnimMove)
            {
                Player.ConfirmAnimation();
            }
        }
    }
    public void MoveRightGet()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }

        Getleft = false;
        IsShootUp = false;
        Player.SetTargetAnim(IsShootUp);
        
        GetRight = true;
        if (!Getleft && GetRight)
        {
            _leftPressed = false;
            _rightPressed = true;
            if (Player.Ske.AnimationName != PlayerConstant.AnimMove)
            {
                Player.ConfirmAnimation();
            }
        }
        
    }
 
    
    public void MoveLeft_Down()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }
        _leftPressed = true;
        _rightPressed = false;
        Player.ConfirmAnimation();
    }

    public void MoveLeft_Up()
    {
        if (Player.IsDie)
        {
            return;
        }

        // While stunned the flag is still cleared, so a release during a stun is not lost, but
        // idle is not played.
        if (Player.IsStun)
        {
            _leftPressed = false;
            return;
        }

        if (Player.IsWin)
        {
            return;
        }
        Getleft = false;
        _leftPressed = false;
        // Plays idle only if the other direction is not still held, so releasing left while
        // holding right keeps the player moving.
        if (!_rightPressed)
        {
            Player.PlayAnimation(PlayerConstant.AnimIdle, true);   
        }
    }

    public void MoveRightDown()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            return;
        }

        if (Player.IsWin)
        {
            return;
        }
        _leftPressed = false;
        _rightPressed = true;
        Player.ConfirmAnimation();
    }

    public void MoveRight_Up()
    {
        if (Player.IsDie)
        {
            return;
        }

        if (Player.IsStun)
        {
            _rightPressed = false;
            return;
        }

        if (Player.IsWin)
        {
            return;
        }

        GetRight = false;
        _rightPressed = false;
        if (!_leftPressed)
        {
           Player.PlayAnimation(PlayerConstant.AnimIdle, true);   
        }
    }

    public void ChangerGun()
    {
        Player.ChangeGun();
    }
}
