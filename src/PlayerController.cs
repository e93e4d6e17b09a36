/*
 * Controls the runner character. Update turns clicks or touches that hit the object named
 * jumpButton into either a start or a queued jump. FixedUpdate checks ground contact, applies any
 * queued jump and keeps a fixed forward speed. The two share _doJump and _jumpCount, which allow
 * at most two jumps between landings. Falling below the kill line calls die, which lets Level
 * offer a continue or fail the level. A continue moves the player back to the last landing spot.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	/// <summary>
	/// Radius of the overlap circle tested at _groundCheck.
	/// </summary>
	float _groundRadius = .07f;
	float _jumpForce = 700f;
    /// <summary>
    /// FixedUpdate calls die at or below this y.
    /// </summary>
    float _killZone = -3f;

    public Transform _groundCheck;
    public Transform _groundCheck2;
    public LayerMask _whatIsGround;
    
    /// <summary>
    /// Static, so shared by every instance; FixedUpdate applies it as the x velocity each step.
    /// </summary>
    public static float _speed = 2.35f;

    Animator _animator;
    Rigidbody2D _rigidbody2D;

    /// <summary>
    /// True until the first start, so that only the first start also queues a jump.
    /// </summary>
    bool _hasNotStarted = true;
    
    bool _enabled;
    bool _isDead;
    bool _grounded = false;
    bool _doJump = false;
    int _jumpCount = 0;
    
    GameDirector _director;

    bool _scoringOn = false;

    /// <summary>
    /// Position on the first grounded step after being airborne; continuePlaying moves the player
    /// back here.
    /// </summary>
    Vector3 _revivePos;
    bool _wasGrounded;
    bool _isReviving;

    // Use this for initialization
    void Start () {
        _animator = GetComponent<Animator>();
        _rigidbody2D = GetComponent<Rigidbody2D>();

        _animator.SetBool("Grounded", _grounded);
        _animator.SetBool("Move", false);

        _director = GameDirector.director;
        _director.initializeLevel(this);
    }
    public bool IsDead {
        get { return _isDead; }
    }
    public bool IsEnabled {
        get { return _enabled; }
    }

    void FixedUpdate() {
        // Grounded also needs vertical velocity to truncate to 0, i.e. strictly between -1 and 1;
        // vy 0.8 counts, vy -1.2 does not.
        _grounded = Physics2D.OverlapCircle(_groundCheck.position, _groundRadius, _whatIsGround) == true && (int)_rigidbody2D.velocity.y == 0;
        if (_grounded) {
            _jumpCount = 0;
            if (!_wasGrounded) {
                _revivePos = transform.position;
                _wasGrounded = true;
            }
        } else {
            _wasGrounded = false;
        }
        _animator.SetBool("Grounded", _grounded);

        // Ground bookkeeping above still runs while disabled or reviving, since Update's start
        // check reads _grounded.
        if (!_enabled || _isReviving) {
            return;
        }

        if(transform.position.y <= _killZone) {
            die();
            return;
        }

        if (_doJump) {
            _director.soundFX.playOnce(SoundFX.Sounds.Jump);
            _animator.Play("PlayerJumpAnim", -1, 0f);
            _jumpCount++;
            _doJump = false;
            _grounded = false;
            // Vertical velocity is zeroed before the force is added, so a second jump gets the
            // same lift however fast the player was falling.
            _rigidbody2D.velocity = new Vector2(_speed, 0);
            _rigidbody2D.AddForce(new Vector2(0, _jumpForce));
            // Only the first jump of each airborne sequence scores, and only after startTrigger
            // was entered.
            if (_jumpCount == 1 && _scoringOn) {
            	Level._instance.increaseScore();
            }
        }
        _rigidbody2D.velocity = new Vector2(_speed, _rigidbody2D.velocity.y);
    }

	// Update is called once per frame
	void Update () {
		if (_director.isGamePaused) {
			return;
        }

        if (_isReviving) {
            return;
        }
        if (!_enabled) {
            // Before the start, a click must hit jumpButton while grounded and not dead.
            if (Input.GetMouseButtonDown(0) && _grounded) {
                Vector3 worldPoint = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);
                RaycastHit2D hit = Physics2D.Raycast(touchPos, UnityEngine.Camera.main.transform.forward);

                if (hit.collider != null && hit.transform.gameObject.name == "jumpButton" && !_isDead) {
                    _enabled = true;
                }
            }

            // Only the first touch is read, and only in its Began phase.
            if (Input.touchCount > 0 && _grounded) {
                Touch touch = Input.touches[0];
                Vector3 worldPoint = UnityEngine.Camera.main.ScreenToWorldPoint(touch.position);
                Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);

                if (touch.phase == TouchPhase.Began) {
                    RaycastHit2D hit = Physics2D.Raycast(touchPos, UnityEngine.Camera.main.transform.forward);
                    if (hit.collider != null && hit.transform.gameObject.name == "jumpButton" && !_isDead) {
                        _enabled = true;
                    }
                }
            }

            if (_enabled) {
                _animator.SetBool("Move", true);	
                // The first start also jumps; a later start after a revive sets _doJump false, so
                // the player only begins running.
                _doJump = _hasNotStarted;
                _hasNotStarted = false;
                Level._instance.showInstructions(false);
            }
            return;
        }
        
        // The mouse path does not check isTouchEnabled, while the touch path below does; both stop
        // queueing once two jumps were made.
        if (_jumpCount < 2 && Input.GetMouseButtonDown(0)) {
            Vector3 worldPoint = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);
            RaycastHit2D hit = Physics2D.Raycast(touchPos, UnityEngine.Camera.main.transform.forward);

            if (hit.collider != null && hit.transform.gameObject.name == "jumpButton") {
                _doJump = true;
            }
        }
        if (_jumpCount < 2 && Input.touchCount > 0 && _director.isTouchEnabled) {
            Touch touch = Input.touches[0];
            Vector3 worldPoint = UnityEngine.Camera.main.ScreenToWorldPoint(touch.position);
            Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);

            if (touch.phase == TouchPhase.Began) {
                RaycastHit2D hit = Physics2D.Raycast(touchPos, UnityEngine.Camera.main.transform.forward);

                if (hit.collider != null && hit.transform.gameObject.name == "jumpButton") {
                    _doJump = true;
                }
            }
        }
    }

    public void enable() {
        _enabled = true;
    }

    /// <summary>
    /// Zeroing velocity stops the player at once; FixedUpdate does not restore speed until _enabled
    /// is set again.
    /// </summary>
    public void disable() {
        _enabled = false;
        _animator.SetBool("Ground", _grounded);
        _animator.SetFloat("Speed", 0f);
        _animator.SetFloat("vSpeed", 0f);
        _rigidbody2D.velocity = new Vector2(0f, 0f);
    }

    void OnTriggerEnter2D(Collider2D target) {
        if (target.name == "startTrigger") {
            // Nothing in this class turns scoring off again.
            _scoringOn = true;
        }
    }

	void OnCollisionEnter2D(Collision2D target) {
        _director.soundFX.playOnce(SoundFX.Sounds.Landed);
    }

    public void die() {
    	disable();//<-- esto desactiva la acción

        // disable has already run above even when this guard returns.
        if(_isDead || _isReviving) {
            return;
        }

        _director.stopBackgroundMusic();

        _director.soundFX.playOnce(SoundFX.Sounds.Hurt);
        Level._instance.showPauseButton(false);
       
        _isDead = true;

        // Level decides between showing the continue panel and failing the level now.
        if (Level._instance.canContinue) {
            Level._instance.showContinue();            
        } else {
            _director.levelFailed();
        }
    }

    /// <summary>
    /// Fades out instantly and moves to _revivePos over one second; iTween then calls playerRevived
    /// by name. _enabled stays false from disable, so the player must tap jumpButton again.
    /// </summary>
    public void continuePlaying() {
        _isReviving = true;
        _isDead = false;
        iTween.FadeTo(gameObject, 0F, 0F);
        iTween.MoveTo(gameObject, iTween.Hash("x", _revivePos.x, "y", _revivePos.y, "time", 1f, "oncomplete", "playerRevived"));
        _director.playBackgroundMusic(true);
    }

    void playerRevived() {
        iTween.FadeTo(gameObject, 1F, .5F);
        StartCoroutine(_director.wait(0.5f, () => {
            _isReviving = false;
            // Marks the player grounded so the next tap can start it before FixedUpdate recomputes
            // contact.
            _grounded = true;
            Level._instance.showPauseButton(true);
            Level._instance.showInstructions(true);
        }));
    }
}
