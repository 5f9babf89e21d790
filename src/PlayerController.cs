/*
 * Runs the player each frame: while not paused, Update checks energy, moves and fires from input,
 * then picks matching animations for the body and shield sprites. Energy lives on the
 * PlayerMechanics component and is shared by every path here: enemy hits take 0.2, drops add
 * Regen, shots take Shot, and CheckEnergy kills the player once it reaches zero and fades the
 * shield with it. Awake works out screen bounds and the start position from the camera and
 * serialized fields. Start then caches the components that Update and OnTriggerEnter depend on.
 * Firing is gated by a flag that a coroutine clears and restores after Rate seconds.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
    /// <summary>
    /// World-space limits set once in InitializeScreenBounds and used by Move to clamp the position
    /// every time the player moves.
    /// </summary>
    private float _minXPosition;
    private float _minYPosition;
    private float _maxXPosition;
    private float _maxYPosition;
    /// <summary>
    /// Fire gate: true means a new volley may start; FireCoroutine sets it false on entry and back
    /// to true after waiting Rate seconds.
    /// </summary>
    private bool _isFireProjectileReadyNow = true;
    private AudioController _componentAudioController;
    private PlayerMechanics _componentPlayerMechanics;
    private PackedSprite _componentPackedSprite;
    /// <summary>
    /// Sprite of the shield currently shown, animated with the same clip names as the body;
    /// CheckEnergy re-caches it whenever the shield index changes.
    /// </summary>
    private PackedSprite _componentPackedSpriteShield;
    private DamageFlash _componentDamageFlash;
    private ShieldTextController _componentShieldTextController;
    /// <summary>
    /// Index of the shield renderer currently enabled; it starts at 0 to match
    /// InitializeShieldRenderers enabling only element 0, and CheckEnergy compares it to
    /// PlayerMechanics' index to detect a change.
    /// </summary>
    private int _shieldIndexTemp;

    public GameObject projectileObject;
    public GameObject deathObject;
    public GameObject deathParticle;
    /// <summary>
    /// Must hold at least six entries, since InitializeShieldRenderers addresses elements 0 through
    /// 5.
    /// </summary>
    public GameObject[] shieldSpriteObject;
    protected bool isPaused;
    /// <summary>
    /// When true, enemy and enemy-projectile contacts cost no energy and skip the flash, sound and
    /// text update.
    /// </summary>
    public bool isGodMode;

    public float baseSpeed = 100.0f;
    /// <summary>
    /// Fire only deducts the shot cost while Energy is above this value; at or below it, firing is
    /// free.
    /// </summary>
    public float minimumLife = 0.05f;
    /// <summary>
    /// World units kept clear on every side of the visible area.
    /// </summary>
    public float screenEdgePadding = 1.0f;

    /// <summary>
    /// Eight (x, y) steps going clockwise from straight up: north, north-east, east, south-east,
    /// south, south-west, west, north-west. Diagonals are not normalized, so they have length about
    /// 1.41.
    /// </summary>
    private int[,] _burstDirectionPattern = {
                {0,1},
                {1,1},
                {1,0},
                {1,-1},
                {0,-1},
                {-1,-1},
                {-1,0},
                {-1,1}
            };

    #region Unity Functions

    /// <summary>
    /// Awake runs before Start and these steps need only the camera and serialized fields, not the
    /// components cached in Start.
    /// </summary>
    void Awake () {
        InitializeScreenBounds();
        InitializeStartPosition();
        InitializeShieldRenderers();
    }

    void Start () {
        // GameObject.Find returns null when no active object has that name, and calling
        // GetComponent on it throws here, so the AudioController, Damage and Shield objects must
        // exist when the player starts.
        _componentPlayerMechanics = gameObject.GetComponent<PlayerMechanics>();
        _componentPackedSprite = gameObject.GetComponentInChildren<PackedSprite>();
        _componentAudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        _componentDamageFlash = GameObject.Find("Damage").GetComponent<DamageFlash>();
        _componentShieldTextController = GameObject.Find("Shield").GetComponent<ShieldTextController>();
        // Selects the shield sprite using the index PlayerMechanics holds, which requires
        // PlayerMechanics on this same object.
        _componentPackedSpriteShield = shieldSpriteObject[_componentPlayerMechanics.ShieldSpriteObjectIndex].GetComponent<PackedSprite>();
    }

    /// <summary>
    /// Paused frames skip energy checks, movement, firing and animation. Destroy inside KillPlayer
    /// is deferred to the end of the frame, so input and animation still run on the frame the
    /// player dies.
    /// </summary>
    void Update () {
        if (!isPaused) {
            CheckEnergy();
            ProcessInput();
            SetAnimation();
        }
    }

    void OnTriggerEnter (Collider otherObject) {
        if (otherObject.gameObject.tag == "Enemy" || otherObject.gameObject.tag == "EnemyProjectile") { // collided with enemy or enemy projectile
            // Damage applies only while energy is above zero; the resulting death is left to
            // CheckEnergy on a later frame. Example: 0.3 drops to about 0.1 (text 10), the next
            // hit drops it to about -0.1 (text -10), and CheckEnergy then kills the player.
            if (_componentPlayerMechanics.Energy > 0) {
                if (isGodMode == false) {
                    _componentDamageFlash.FlashWhenHit();
                    AudioSource.PlayClipAtPoint(_componentAudioController.soundEffects[0].clip, transform.position, _componentAudioController.EffectsVolume);
                    _componentPlayerMechanics.Energy -= 0.2f;
                    // The shield text shows energy as a rounded percentage, so 0.45 shows as 45.
                    _componentShieldTextController.ChangeShieldText(Mathf.RoundToInt(_componentPlayerMechanics.Energy * 100.0f));
                }
            }
        } else if (otherObject.gameObject.tag == "Drop") {
            // Any drop type other than "Normal" becomes the power-up state and restarts its timer
            // from powerUpTimerReset; "Normal" drops only restore energy.
            if (otherObject.GetComponent<DropMechanics>().SoulHeartType != "Normal") {
                _componentPlayerMechanics.PowerUpState = otherObject.GetComponent<DropMechanics>().SoulHeartType;
                _componentPlayerMechanics.PowerUpTimer = _componentPlayerMechanics.powerUpTimerReset;
            }

            // Regen is added only when energy is below 1.0, but the sum is not capped, so 0.95
            // plus a Regen of 0.1 gives 1.05.
            if (_componentPlayerMechanics.Energy < 1.0f) {
                _componentPlayerMechanics.Energy += _componentPlayerMechanics.Regen;
            }

            AudioSource.PlayClipAtPoint(_componentAudioController.soundEffects[6].clip, transform.position, _componentAudioController.EffectsVolume);
            _componentShieldTextController.ChangeShieldText(Mathf.RoundToInt(_componentPlayerMechanics.Energy * 100.0f));
            // The drop is removed only after its sound and the text update, since both read values
            // on this frame.
            otherObject.GetComponent<DropController>().PickedUpDestroy();
        }
    }

    #endregion

    #region MyFunctions
    
    /// <summary>
    /// Projects the top-right pixel of the camera to world space and mirrors it for the minimums,
    /// which yields the true edges only when the view is centred on the world origin. Example: a
    /// corner of (16, 9) with padding 1 gives x in [-15, 15] and y in [-8, 8].
    /// </summary>
    private void InitializeScreenBounds () {
        GameObject gameCamera = GameObject.Find("Game Camera");
        Vector3 screenBoundsCamera = gameCamera.camera.ScreenToWorldPoint(new Vector3(gameCamera.camera.pixelWidth, gameCamera.camera.pixelHeight));
        _minXPosition = (screenBoundsCamera.x * -1) + screenEdgePadding;
        _minYPosition = (screenBoundsCamera.y * -1) + screenEdgePadding;
        _maxXPosition = (screenBoundsCamera.x) - screenEdgePadding;
        _maxYPosition = (screenBoundsCamera.y) - screenEdgePadding;
    }

    private void InitializeStartPosition() {
        transform.position = new Vector3(0,0,0);
    }
    
    /// <summary>
    /// Only the first shield starts visible, which matches the default _shieldIndexTemp of 0 so
    /// CheckEnergy sees no change until the index moves.
    /// </summary>
    private void InitializeShieldRenderers () {
        shieldSpriteObject[0].renderer.enabled = true;
        shieldSpriteObject[1].renderer.enabled = false;
        shieldSpriteObject[2].renderer.enabled = false;
        shieldSpriteObject[3].renderer.enabled = false;
        shieldSpriteObject[4].renderer.enabled = false;
        shieldSpriteObject[5].renderer.enabled = false;
    }

    /// <summary>
    /// Movement triggers on a held button or any nonzero move axis. Firing triggers on any nonzero
    /// fire axis in either direction, and Fire's own gate limits the rate.
    /// </summary>
    private void ProcessInput () {
        if ((Input.GetButton("HorizontalMove")) || (Input.GetButton("VerticalMove")) || Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0 || Mathf.Abs(Input.GetAxis("VerticalMove")) > 0) {
            Move();
        }
        if (Mathf.Abs(Input.GetAxis("HorizontalFire")) > 0 || Mathf.Abs(Input.GetAxis("VerticalFire")) > 0) {
            Fire();
        }
    }
    
    /// <summary>
    /// Translate moves in the object's local space by axis × Speed × baseSpeed × deltaTime. For
    /// example, axis 1, Speed 1, baseSpeed 100 and deltaTime 0.02 move 2 units. The result is then
    /// clamped to the screen bounds and z is forced back to 0.
    /// </summary>
    private void Move () {
        transform.Translate(new Vector3(Input.GetAxis("HorizontalMove"),Input.GetAxis("VerticalMove"),0) * _componentPlayerMechanics.Speed * baseSpeed * Time.deltaTime);
        transform.position = new Vector3 (Mathf.Clamp(transform.position.x, _minXPosition, _maxXPosition), Mathf.Clamp(transform.position.y, _minYPosition, _maxYPosition), 0);
    }
    
    /// <summary>
    /// The coroutine runs synchronously up to its first yield, so projectiles spawn on this frame
    /// before energy is charged. Example: with minimumLife 0.05 and Shot 0.1, energy 0.04 fires for
    /// free, while 0.06 drops to about -0.04 and CheckEnergy kills the player next frame.
    /// </summary>
    private void Fire () {
        if (_isFireProjectileReadyNow == true) {
            StartCoroutine (FireCoroutine ());
            if (_componentPlayerMechanics.Energy > minimumLife) {
                _componentPlayerMechanics.Energy -= _componentPlayerMechanics.Shot;
                _componentShieldTextController.ChangeShieldText(Mathf.RoundToInt(_componentPlayerMechanics.Energy * 100.0f));
            }
        }
    }
    
    /// <summary>
    /// Clears the gate, spawns projectiles by PowerUpState, plays the shot sound, then reopens the
    /// gate after Rate seconds. A state matching none of the branches spawns nothing but still
    /// plays the sound and holds the gate.
    /// </summary>
    private IEnumerator FireCoroutine () {
        _isFireProjectileReadyNow = false;

        if (_componentPlayerMechanics.PowerUpState == "Normal" || // one shot, rapid fire, bouncy
            _componentPlayerMechanics.PowerUpState == "Bouncy" ||
            _componentPlayerMechanics.PowerUpState == "Rate") { 
            // Direction is the raw pair of fire axes; it is not normalized here.
            GameObject projectileClone = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
            projectileClone.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
        } else if (_componentPlayerMechanics.PowerUpState == "Blast") { // three shots in a line
            GameObject projectileCloneCenter = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
            projectileCloneCenter.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
            // The cross product of (h, v, 0) with (h, v, 1)×5 is (5v, -5h, 0): perpendicular to
            // the aim and 5 units long for unit input. For aim (1, 0) this clone sits 5 units
            // below the centre, and the next one 5 units above it because of the -5.
            GameObject projectileCloneLeft = (GameObject) Instantiate (projectileObject, transform.position + Vector3.Cross(new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0), new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 1)*5), transform.rotation);
            projectileCloneLeft.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
            GameObject projectileCloneRight = (GameObject) Instantiate (projectileObject, transform.position + Vector3.Cross(new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0), new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 1)*-5), transform.rotation);
            projectileCloneRight.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
        } else if (_componentPlayerMechanics.PowerUpState == "Burst") { // eight shots in 8 directions
            // One projectile along each of the eight pattern directions, ignoring the current aim.
            for (int i = 0; i < 8; i++) {
                GameObject projectileClone = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
                projectileClone.GetComponent<ProjectileMechanics>().Direction = new Vector3(_burstDirectionPattern[i,0], _burstDirectionPattern[i,1], 0);
                // Each burst projectile's lifespan is cut to one fifth of the prefab value.
                projectileClone.GetComponent<ProjectileController>().lifespanInSeconds /= 5.0f;
            }
        } else if (_componentPlayerMechanics.PowerUpState == "Smart") { // three shots at an enemy
            GameObject projectileCloneA = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
            projectileCloneA.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
            // Each of the three clones gets a distinct targetNumber (0, 1, 2), and all start with
            // the same aim direction.
            projectileCloneA.GetComponent<ProjectileMechanics>().targetNumber = 0;
            GameObject projectileCloneB = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
            projectileCloneB.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
            projectileCloneB.GetComponent<ProjectileMechanics>().targetNumber = 1;
            GameObject projectileCloneC = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
            projectileCloneC.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
            projectileCloneC.GetComponent<ProjectileMechanics>().targetNumber = 2;
        }
        // Plays once per volley, whatever the number of projectiles spawned.
        AudioSource.PlayClipAtPoint(_componentAudioController.soundEffects[1].clip, transform.position, _componentAudioController.EffectsVolume);
        // Rate seconds must pass before Fire can start another volley.
        yield return new WaitForSeconds (_componentPlayerMechanics.Rate);
        _isFireProjectileReadyNow = true;
    }

    /// <summary>
    /// Spawns three projectiles 0.05 seconds apart, re-reading the fire axes before each one so
    /// later shots follow the current aim. No targetNumber is set on them.
    /// </summary>
    private IEnumerator SmartProjectileInstantiate () {
        GameObject projectileCloneA = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
        projectileCloneA.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
        yield return new WaitForSeconds(0.05f);
        GameObject projectileCloneB = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
        projectileCloneB.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
        yield return new WaitForSeconds(0.05f);
        GameObject projectileCloneC = (GameObject) Instantiate (projectileObject, transform.position, transform.rotation);
        projectileCloneC.GetComponent<ProjectileMechanics>().Direction = new Vector3(Input.GetAxis("HorizontalFire"), Input.GetAxis("VerticalFire"), 0);
    }

    /// <summary>
    /// KillPlayer does not end this method, so the shield update below still runs on the frame of
    /// death.
    /// </summary>
    private void CheckEnergy () {
        if (_componentPlayerMechanics.Energy <= 0) {
            KillPlayer();
        }

        // On an index change, the old shield is hidden, the new one is shown and its sprite is
        // re-cached for SetAnimation, and the index is remembered so the swap happens once.
        if (_shieldIndexTemp != _componentPlayerMechanics.ShieldSpriteObjectIndex) {
            shieldSpriteObject[_shieldIndexTemp].renderer.enabled = false;
            shieldSpriteObject[_componentPlayerMechanics.ShieldSpriteObjectIndex].renderer.enabled = true;
            _componentPackedSpriteShield = shieldSpriteObject[_componentPlayerMechanics.ShieldSpriteObjectIndex].GetComponent<PackedSprite>();
            _shieldIndexTemp = _componentPlayerMechanics.ShieldSpriteObjectIndex;
        }
        // Shield opacity tracks energy: energy 0.3 makes the shield 30% opaque, keeping its RGB.
        shieldSpriteObject[_componentPlayerMechanics.ShieldSpriteObjectIndex].renderer.material.color = new Color(
            shieldSpriteObject[_componentPlayerMechanics.ShieldSpriteObjectIndex].renderer.material.color.r,
            shieldSpriteObject[_componentPlayerMechanics.ShieldSpriteObjectIndex].renderer.material.color.g,
            shieldSpriteObject[_componentPlayerMechanics.ShieldSpriteObjectIndex].renderer.material.color.b,
            _componentPlayerMechanics.Energy);
    }
    
    /// <summary>
    /// Public so other scripts can end the player. It spawns deathObject at the current pose before
    /// the player object is destroyed.
    /// </summary>
    public void KillPlayer () {
        Instantiate(deathObject, transform.position, transform.rotation);
        Destroy(gameObject);
    }

    /// <summary>
    /// Picks one animation per frame from a priority chain. Standing still while firing comes
    /// first, then moving while firing, then moving alone, so the fire direction decides facing
    /// while attacking. Each group splits into horizontal-only, vertical-only and diagonal input.
    /// Body and shield always receive the same clip name.
    /// </summary>
    private void SetAnimation () {
        // Not moving and firing only horizontally: the sign of HorizontalFire chooses east or
        // west.
        if (!(Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0 || Mathf.Abs(Input.GetAxis("VerticalMove")) > 0) && Mathf.Abs(Input.GetAxis("HorizontalFire")) > 0 && !(Mathf.Abs(Input.GetAxis("VerticalFire")) > 0)) {
            if (Input.GetAxis("HorizontalFire") > 0)
            {
                _componentPackedSprite.DoAnim("IdleAttackEast");
                _componentPackedSpriteShield.DoAnim("IdleAttackEast");
            }
            else
            {
                _componentPackedSprite.DoAnim("IdleAttackWest");
                _componentPackedSpriteShield.DoAnim("IdleAttackWest");
            }
        } else if (!(Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0 || Mathf.Abs(Input.GetAxis("VerticalMove")) > 0) && !(Mathf.Abs(Input.GetAxis("HorizontalFire")) > 0) && Mathf.Abs(Input.GetAxis("VerticalFire")) > 0) {
            if (Input.GetAxis("VerticalFire") < 0)
            {
                _componentPackedSprite.DoAnim("IdleAttackSouth");
                _componentPackedSpriteShield.DoAnim("IdleAttackSouth");
            }
            else
            {
                _componentPackedSprite.DoAnim("IdleAttackNorth");
                _componentPackedSpriteShield.DoAnim("IdleAttackNorth");
            }
        } else if (!(Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0 || Mathf.Abs(Input.GetAxis("VerticalMove")) > 0) && Mathf.Abs(Input.GetAxis("HorizontalFire")) > 0 && Mathf.Abs(Input.GetAxis("VerticalFire")) > 0) {
            if (Input.GetAxis("HorizontalFire") > 0 && Input.GetAxis("VerticalFire") < 0)
            {
                _componentPackedSprite.DoAnim("IdleAttackSouthEast");
                _componentPackedSpriteShield.DoAnim("IdleAttackSouthEast");
            }
            else if (Input.GetAxis("HorizontalFire") < 0 && Input.GetAxis("VerticalFire") < 0)
            {
                _componentPackedSprite.DoAnim("IdleAttackSouthWest");
                _componentPackedSpriteShield.DoAnim("IdleAttackSouthWest");
            }
            else if (Input.GetAxis("HorizontalFire") > 0 && Input.GetAxis("VerticalFire") > 0)
            {
                _componentPackedSprite.DoAnim("IdleAttackNorthEast");
                _componentPackedSpriteShield.DoAnim("IdleAttackNorthEast");
            }
            else if (Input.GetAxis("HorizontalFire") < 0 && Input.GetAxis("VerticalFire") > 0)
            {
                _componentPackedSprite.DoAnim("IdleAttackNorthWest");
                _componentPackedSpriteShield.DoAnim("IdleAttackNorthWest");
            }
        } else if ((Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0 || Mathf.Abs(Input.GetAxis("VerticalMove")) > 0) && Mathf.Abs(Input.GetAxis("HorizontalFire")) > 0 && !(Mathf.Abs(Input.GetAxis("VerticalFire")) > 0)) {
            if (Input.GetAxis("HorizontalFire") > 0)
            {
                _componentPackedSprite.DoAnim("WalkAttackEast");
                _componentPackedSpriteShield.DoAnim("WalkAttackEast");
            }
            else
            {
                _componentPackedSprite.DoAnim("WalkAttackWest");
                _componentPackedSpriteShield.DoAnim("WalkAttackWest");
            }
        } else if ((Mathf.Abs(Input.GetAxis("VerticalMove")) > 0 || Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0) && Mathf.Abs(Input.GetAxis("VerticalFire")) > 0 && !(Mathf.Abs(Input.GetAxis("HorizontalFire")) > 0)) {
            if (Input.GetAxis("VerticalFire") < 0)
            {
                _componentPackedSprite.DoAnim("WalkAttackSouth");
                _componentPackedSpriteShield.DoAnim("WalkAttackSouth");
            }
            else
            {
                _componentPackedSprite.DoAnim("WalkAttackNorth");
                _componentPackedSpriteShield.DoAnim("WalkAttackNorth");
            }
        } else if ((Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0 || Mathf.Abs(Input.GetAxis("VerticalMove")) > 0) && Mathf.Abs(Input.GetAxis("HorizontalFire")) > 0 && Mathf.Abs(Input.GetAxis("VerticalFire")) > 0) {
            if (Input.GetAxis("HorizontalFire") > 0 && Input.GetAxis("VerticalFire") < 0)
            {
                _componentPackedSprite.DoAnim("WalkAttackSouthEast");
                _componentPackedSpriteShield.DoAnim("WalkAttackSouthEast");
            }
            else if (Input.GetAxis("HorizontalFire") < 0 && Input.GetAxis("VerticalFire") < 0)
            {
                _componentPackedSprite.DoAnim("WalkAttackSouthWest");
                _componentPackedSpriteShield.DoAnim("WalkAttackSouthWest");
            }
            else if (Input.GetAxis("HorizontalFire") > 0 && Input.GetAxis("VerticalFire") > 0)
            {
                _componentPackedSprite.DoAnim("WalkAttackNorthEast");
                _componentPackedSpriteShield.DoAnim("WalkAttackNorthEast");
            }
            else if (Input.GetAxis("HorizontalFire") < 0 && Input.GetAxis("VerticalFire") > 0)
            {
                _componentPackedSprite.DoAnim("WalkAttackNorthWest");
                _componentPackedSpriteShield.DoAnim("WalkAttackNorthWest");
            }
        } else if (Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0 && !(Mathf.Abs(Input.GetAxis("VerticalMove")) > 0)){
            if (Input.GetAxis("HorizontalMove") > 0) {
                _componentPackedSprite.DoAnim("WalkEast");
                _componentPackedSpriteShield.DoAnim("WalkEast");
            } else {
                _componentPackedSprite.DoAnim("WalkWest");
                _componentPackedSpriteShield.DoAnim("WalkWest");
            }
        } else if (Mathf.Abs(Input.GetAxis("VerticalMove")) > 0 && !(Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0)){
            if (Input.GetAxis("VerticalMove") < 0) {
                _componentPackedSprite.DoAnim("WalkSouth");
                _componentPackedSpriteShield.DoAnim("WalkSouth");
            } else {
                _componentPackedSprite.DoAnim("WalkNorth");
                _componentPackedSpriteShield.DoAnim("WalkNorth");
            }
        } else if (Mathf.Abs(Input.GetAxis("HorizontalMove")) > 0 && Mathf.Abs(Input.GetAxis("VerticalMove")) > 0){
            if (Input.GetAxis("HorizontalMove") > 0 && Input.GetAxis("VerticalMove") < 0) {
                _componentPackedSprite.DoAnim("WalkSouthEast");
                _componentPackedSpriteShield.DoAnim("WalkSouthEast");
            } else if (Input.GetAxis("HorizontalMove") < 0 && Input.GetAxis("VerticalMove") < 0) {
                _componentPackedSprite.DoAnim("WalkSouthWest");
                _componentPackedSpriteShield.DoAnim("WalkSouthWest");
            } else if (Input.GetAxis("HorizontalMove") > 0 && Input.GetAxis("VerticalMove") > 0) {
                _componentPackedSprite.DoAnim("WalkNorthEast");
                _componentPackedSpriteShield.DoAnim("WalkNorthEast");
            } else if (Input.GetAxis("HorizontalMove") < 0 && Input.GetAxis("VerticalMove") > 0) {
                _componentPackedSprite.DoAnim("WalkNorthWest");
                _componentPackedSpriteShield.DoAnim("WalkNorthWest");
            }
        }
        else if (_componentPackedSprite.GetCurAnim() != null)
        {
            // Walk, IdleAttack and WalkAttack clips for a direction all map to the Idle clip of
            // that direction.
            switch (_componentPackedSprite.GetCurAnim().name)
            {
                case "WalkEast":
                    _componentPackedSprite.DoAnim("IdleEast");
                    _componentPackedSpriteShield.DoAnim("IdleEast");
                    break;
                case "WalkNorth":
                    _componentPackedSprite.DoAnim("IdleNorth");
                    _componentPackedSpriteShield.DoAnim("IdleNorth");
                    break;
                case "WalkNorthEast":
                    _componentPackedSprite.DoAnim("IdleNorthEast");
                    _componentPackedSpriteShield.DoAnim("IdleNorthEast");
                    break;
                case "WalkNorthWest":
                    _componentPackedSprite.DoAnim("IdleNorthWest");
                    _componentPackedSpriteShield.DoAnim("IdleNorthWest");
                    break;
                case "WalkSouth":
                    _componentPackedSprite.DoAnim("IdleSouth");
                    _componentPackedSpriteShield.DoAnim("IdleSouth");
                    break;
                case "WalkSouthEast":
                    _componentPackedSprite.DoAnim("IdleSouthEast");
                    _componentPackedSpriteShield.DoAnim("IdleSouthEast");
                    break;
                case "WalkSouthWest":
                    _componentPackedSprite.DoAnim("IdleSouthWest");
                    _componentPackedSpriteShield.DoAnim("IdleSouthWest");
                    break;
                case "WalkWest":
                    _componentPackedSprite.DoAnim("IdleWest");
                    _componentPackedSpriteShield.DoAnim("IdleWest");
                    break;
                case "IdleAttackEast":
                    _componentPackedSprite.DoAnim("IdleEast");
                    _componentPackedSpriteShield.DoAnim("IdleEast");
                    break;
                case "IdleAttackNorth":
                    _componentPackedSprite.DoAnim("IdleNorth");
                    _componentPackedSpriteShield.DoAnim("IdleNorth");
                    break;
                case "IdleAttackNorthEast":
                    _componentPackedSprite.DoAnim("IdleNorthEast");
                    _componentPackedSpriteShield.DoAnim("IdleNorthEast");
                    break;
                case "IdleAttackNorthWest":
                    _componentPackedSprite.DoAnim("IdleNorthWest");
                    _componentPackedSpriteShield.DoAnim("IdleNorthWest");
                    break;
                case "IdleAttackSouth":
                    _componentPackedSprite.DoAnim("IdleSouth");
                    _componentPackedSpriteShield.DoAnim("IdleSouth");
                    break;
                case "IdleAttackSouthEast":
                    _componentPackedSprite.DoAnim("IdleSouthEast");
                    _componentPackedSpriteShield.DoAnim("IdleSouthEast");
                    break;
                case "IdleAttackSouthWest":
                    _componentPackedSprite.DoAnim("IdleSouthWest");
                    _componentPackedSpriteShield.DoAnim("IdleSouthWest");
                    break;
                case "IdleAttackWest":
                    _componentPackedSprite.DoAnim("IdleWest");
                    _componentPackedSpriteShield.DoAnim("IdleWest");
                    break;
                case "WalkAttackEast":
                    _componentPackedSprite.DoAnim("IdleEast");
                    _componentPackedSpriteShield.DoAnim("IdleEast");
                    break;
                case "WalkAttackNorth":
                    _componentPackedSprite.DoAnim("IdleNorth");
                    _componentPackedSpriteShield.DoAnim("IdleNorth");
                    break;
                case "WalkAttackNorthEast":
                    _componentPackedSprite.DoAnim("IdleNorthEast");
                    _componentPackedSpriteShield.DoAnim("IdleNorthEast");
                    break;
                case "WalkAttackNorthWest":
                    _componentPackedSprite.DoAnim("IdleNorthWest");
                    _componentPackedSpriteShield.DoAnim("IdleNorthWest");
                    break;
                case "WalkAttackSouth":
                    _componentPackedSprite.DoAnim("IdleSouth");
                    _componentPackedSpriteShield.DoAnim("IdleSouth");
                    break;
                case "WalkAttackSouthEast":
                    _componentPackedSprite.DoAnim("IdleSouthEast");
                    _componentPackedSpriteShield.DoAnim("IdleSouthEast");
                    break;
                case "WalkAttackSouthWest":
                    _componentPackedSprite.DoAnim("IdleSouthWest");
                    _componentPackedSpriteShield.DoAnim("IdleSouthWest");
                    break;
                case "WalkAttackWest":
                    _componentPackedSprite.DoAnim("IdleWest");
                    _componentPackedSpriteShield.DoAnim("IdleWest");
                    break;
                // Idle clips and any unlisted name are left playing, so an idle clip is not
                // restarted every frame.
                default:
                    break;
            }
        }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Only Update reads isPaused. OnTriggerEnter and running coroutines keep working while paused,
    /// so hits, pickups and fire-rate timers still proceed.
    /// </summary>
    void OnPause () {
        isPaused = true;
    }
    void OnResume () {
        isPaused = false;
    }

    #endregion
}
