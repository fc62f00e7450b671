/*
 * Manages a fixed array of weapon configs: which ones the player owns, which one is selected and
 * shown, and how each shot is fired. Selection methods all end in SelectWeapon, which copies the
 * chosen weapon's id, left-hand IK target and right-hand rotation onto the player controller and
 * activates its GameObject. WhileShooting spends a bullet, spawns shell and flash effects, then
 * fires by raycast, by a launched physics object or by an impulse trajectory, according to the
 * weapon's fire type. Update, LateUpdate and OnGUI together drive the aim state: field of view,
 * the scope window, the crosshair size and the distance to whatever sits under the screen centre.
 */
using UnityEngine;

/// <summary>
/// TPSA_WeaponController - Control All your weapons
/// </summary>
[System.Serializable]
public class TPSA_WeaponController : MonoBehaviour {
    /// <summary>
    /// Scope object of the current weapon, picked in Update while scoping and shown from OnGUI.
    /// </summary>
    private GameObject ScopWindow;
    public bool ChangeWeaponScope = false;
    public TPSA_PlayerController PController;
    public TPSA_WeaponConfig[] Weapons;
    public Transform WeaponRoot;
    [HideInInspector]
    public TPSA_WeaponConfig CurrentSelectedWeapon;
    /// <summary>
    /// Overwritten by CalculateDistance while aiming: the distance from the character to a tagged
    /// hit, or the full range when the ray hits nothing.
    /// </summary>
    public float DistanceToTarget = 800.0f; // distance to aim
    public float MinimumDistanceToAim = 4.0f;
    /// <summary>
    /// True only while aiming at a tagged collider closer than MinimumDistanceToAim; for example, a
    /// tagged wall 3 units away with the default 4 sets it.
    /// </summary>
    public bool ReachMinimumDistance = false; // if object in face of Character

    public bool ActivateScope = false; // if you can see Scope.
    public bool DrawCrosshair = true;

    public Texture Crosshair;
    public GameObject ScopeTexture;
    /// <summary>
    /// Smoothing time for SmoothDamp; crosshairAnimSpeed is the velocity SmoothDamp carries between
    /// calls, shared by the shrink in Update and the growth in WhileShooting.
    /// </summary>
    public float CrosshairSmoothTime = 0.04f;
    [HideInInspector]
    public float crosshairAnimSpeed = 0.0f;
    /// <summary>
    /// Side length of the crosshair in pixels; it shrinks toward crosshairMinSize while aiming and
    /// grows toward crosshairMaxSize on each shot.
    /// </summary>
    public float crosshairCurretSize = 0.0f;
    public float crosshairMaxSize = 120.0f;
    public float crosshairMinSize = 80.0f;
    //
    GameObject go;
    /// <summary>
    /// Time before which the empty-magazine click and the random hit effect sound stay silent; both
    /// share this one gate, and each use pushes it one second ahead.
    /// </summary>
    float lastTimePlayedFX = 0.0f;
    /// <summary>
    /// The same kind of gate for surface hit sounds, spacing them 0.3 seconds apart.
    /// </summary>
    float lastTimePlayedHit = 0.0f;
    RaycastHit currentRaycastHit;
    /// <summary>
    /// Field of view read at start, restored whenever the scope zoom is not in effect.
    /// </summary>
    float fieldOfViewOriginal;
    /// <summary>
    /// Most recent object launched by PhysicsFire; FixedUpdate keeps pushing it, and each new
    /// physics shot replaces it.
    /// </summary>
    GameObject physicsObject;
    //
    void Start()
    {
        if (PController.PCamera != null)
        {
            fieldOfViewOriginal = PController.PCamera.MCamera.camera.fieldOfView;
        }
        // Clearing every weapon first leaves nothing selected, so SelectNextWeapon takes the
        // branch that tries index 0, which succeeds only if the first slot is owned.
        DeactivateAllWeapons();
        SelectNextWeapon();
    }

    void LateUpdate()
    {
        if (PController == null) { return; }
        // Raycasts every frame with a fixed 800-unit range, so a miss sets DistanceToTarget to 800
        // whatever the field held.
        CalculateDistance(800.0f);
    }

    void Update()
    {
        if (PController.IsAimed)
        {
            DrawCrosshair = true;
            // While aiming, the crosshair eases from its current size toward the minimum, 80
            // pixels by default.
            crosshairCurretSize = Mathf.SmoothDamp(crosshairCurretSize, crosshairMinSize, ref crosshairAnimSpeed, CrosshairSmoothTime);
            if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.UseScope && ActivateScope)
            {
                // Scoping narrows the view to a fixed 8 degrees; any other aimed state restores
                // the field of view saved at start.
                PController.PCamera.CameraObject.fieldOfView = 8.0f;
            }
            else if (PController.PCamera.CameraObject.fieldOfView != fieldOfViewOriginal)
            {
                PController.PCamera.CameraObject.fieldOfView = fieldOfViewOriginal;
            }
        }
        else
        {
            // Leaving aim always drops the scope, so it must be switched on again on the next aim.
            ActivateScope = false;
            if (PController.PCamera != null && PController.PCamera.CameraObject.fieldOfView != fieldOfViewOriginal)
            {
                PController.PCamera.CameraObject.fieldOfView = fieldOfViewOriginal;
            }
            DrawCrosshair = false;
        }

        // The scope window is picked only while time runs at normal speed; the window itself is
        // switched on later from OnGUI.
        if (ActivateScope && ScopeTexture != null && CurrentSelectedWeapon != null && CurrentSelectedWeapon.UseScope && Time.timeScale == 1)
        {
            ScopWindow = CurrentSelectedWeapon.Scope;
        }
        // Nothing else hides the window that OnGUI shows, so it goes once the scope is off.
        if (!ActivateScope && ScopWindow != null) { ScopWindow.SetActive(false); }
    }

    void FixedUpdate()
    {
        // Each physics step while the last launched object stays active, it is pushed along the
        // launch point's forward axis by Power plus a random 1 to 49, so Power 1000 gives 1001 to
        // 1049; the push repeats every step, not once.
        if (physicsObject != null)
        {
            if (!physicsObject.activeSelf) { return; }
            TPSA_PhysicsFireObject physicsFireObject = physicsObject.GetComponent<TPSA_PhysicsFireObject>();
            if (physicsFireObject == null) { return; }
            if (CurrentSelectedWeapon == null) { return; }
            if (CurrentSelectedWeapon.PhysicsFireObjectPosition == null) { return; }
            physicsFireObject.SelfRigidBody.AddForce(CurrentSelectedWeapon.PhysicsFireObjectPosition.forward * (CurrentSelectedWeapon.Power+ Random.Range(1, 50)));
        }
    }

    void OnGUI()
    {
        GUI.depth = 0;
        // Drawing stops when no default crosshair is assigned, even if the weapon has its own.
        if (Crosshair == null) { return; } if (!DrawCrosshair) { return; } ;

        var color = GUI.color;
        // A Time.time of 0, or any time scale other than 1 such as a pause, skips all drawing.
        if ((Time.time != 0f) && (Time.timeScale == 1) && (DrawCrosshair))
        {
            if (!ActivateScope)
            {
                Texture crosshair = Crosshair;


                // A weapon's own crosshair replaces the default one.
                if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.Crosshair != null) crosshair = CurrentSelectedWeapon.Crosshair;

                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);

                // Draws a centred square at half alpha: on a 1920 by 1080 screen with size 80 the
                // rect is (920, 500, 80, 80), since Screen.width / 2 is integer division.
                GUI.DrawTexture(new Rect(Screen.width / 2 - crosshairCurretSize * 0.5f, Screen.height / 2 - crosshairCurretSize * 0.5f, crosshairCurretSize, crosshairCurretSize), crosshair, ScaleMode.ScaleToFit, true);
            }
            // Restores the colour taken before the half-alpha tint so later GUI drawing is not
            // tinted.
            GUI.color = color;
            if (ActivateScope && ScopeTexture != null && CurrentSelectedWeapon != null && CurrentSelectedWeapon.UseScope)
            {

                if (CurrentSelectedWeapon!=null && CurrentSelectedWeapon.Scope != null)
                {
                    ScopWindow.SetActive(true);
                }
            }
        }
    }
    //
    // Function - To use next available weapon
    //
    public void SelectNextWeapon()
    {
        // With no owned weapon the selection is cleared instead of moved.
        if (HasAnyWeapon())
        {
            WeaponsForward();
        }
        else
        {
            DeactivateAllWeapons();
        }
    }
    //
    // Function - To use previous available weapon
    //
    public void SelectPrevWeapon()
    {
        if (HasAnyWeapon())
        {
            WeaponsBackward();
        }
        else
        {
            DeactivateAllWeapons();
        }
    }
    //
    // Function - Move selection to the next owned Weapon
    //
    private void WeaponsForward()
    {
        if (HasWeaponSelected())
        {
            int max = Weapons.Length;
            int currentIndex = GetCurrentWeaponIndex();
            // Searches upward from the slot after the current one for an owned weapon, with no
            // wrap: with three slots and slots 0 and 2 owned, from 0 it picks 2, and from 2 the
            // index 3 is past the end, so the selection empties and the next call starts again at
            // index 0.
            int i = currentIndex + 1;
            // The current weapon is hidden before the search, so a failed search leaves nothing
            // shown.
            DeactivateSelectedWeapon();

            if (i > max - 1) {
                DeactivateAllWeapons();
            } else {
                bool found = false;
                for (int u = i; u < max; u++) {
                    if (Weapons[u].HasWeapon) {
                        found = true;
                        SelectWeaponByIndex(u);
                        break;
                    }
                }
                if (!found) {
                    DeactivateAllWeapons();
                }
            }
        } else {
            // With nothing selected only slot 0 is tried; if it is not owned, nothing gets
            // selected.
            SelectWeaponByIndex(0);
        }
    }
    //
    // Function - Move selection to the previous owned Weapon
    //
    private void WeaponsBackward()
    {
        if (HasWeaponSelected()) {
            int currentIndex = GetCurrentWeaponIndex();
            // Searches downward from the slot below the current one: with slots 0 and 2 owned,
            // from 2 it picks 0, from 0 the selection empties, and the next call tries the last
            // slot.
            int i = currentIndex - 1;
            DeactivateSelectedWeapon();
            if (i >= 0) {
                bool found = false;
                for (int u = i; u >= 0; u--) {
                    if (Weapons[u].HasWeapon) {
                        found = true;
                        SelectWeaponByIndex(u);
                        break;
                    }
                }
                if (!found) {
                    DeactivateAllWeapons();
                }
            } else {
                DeactivateAllWeapons();
            }
        } else {
            // Only the last slot is tried; if it is not owned, nothing gets selected.
            SelectWeaponByIndex((Weapons.Length - 1));
        }
    }
    //
    // Function - Select a Weapon by Index of Weapon Array
    //
    public void SelectWeaponByIndex(int weaponIndex)
    {
        if (HowManyWeaponsPlayerHas() == 0) { return; } ;
        // Null or unowned slots are skipped; the index must lie within the array.
        if (Weapons[weaponIndex] != null && Weapons[weaponIndex].HasWeapon) {
            SelectWeapon(Weapons[weaponIndex].WeaponId);
        }
    }
    //
    // Function - Select a Weapon by Id
    //
    public void SelectWeapon(int weaponId)
    {
        if (HowManyWeaponsPlayerHas() == 0) { return; } ;
        // Walks every slot: the owned one with a matching id becomes current, pushes its id, IK
        // target and hand adjustment to the player controller and is activated; every other slot
        // is only marked unselected. With two owned slots sharing an id, the later one ends up
        // current.
        for (int l = Weapons.Length, k = 0; k < l; k++) {
            if (Weapons[k].HasWeapon && Weapons[k].WeaponId == weaponId) {
                Weapons[k].IsSelected = true;
                CurrentSelectedWeapon = Weapons[k];
                PController.WeaponId = Weapons[k].WeaponId;
                PController.IKArmSolver.Target = Weapons[k].LeftHandIK;
                PController.AimController.RightHandRotationAdjust = Weapons[k].RightHandRotationAdjust;
                ActivateSelectedWeapon();
            } else {
                Weapons[k].IsSelected = false;
            }
        }
    }
    //
    // Function - Get current Weapon Index
    //
    public int GetCurrentWeaponIndex()
    {
        // Returns the last slot that is both owned and selected, or 0 when none is; WeaponsForward
        // and WeaponsBackward check HasWeaponSelected first because 0 is also a real index.
        int index = 0;
        for (int l = Weapons.Length, k = 0; k < l; k++) {
            if (Weapons[k].HasWeapon && Weapons[k].IsSelected) {
                index = k;
            }
        }
        return index;
    }
    //
    // Function - Check if there is any Weapon
    //
    public bool HasAnyWeapon()
    {
        bool l = false;
        if(HowManyWeaponsPlayerHas() > 0) { l = true; } ;
        return l;
    }
    //
    // Function - Check how many Weapons Player has
    //
    public int HowManyWeaponsPlayerHas()
    {
        // Counts slots with HasWeapon set; an empty array gives 0.
        int count = 0;
        int max = Weapons.Length;
        if(max > 0) {
            for (int i = 0; i < max; i++) {
                if (Weapons[i].HasWeapon) {
                    count++;
                }
            }
        }
        return count;
    }
    //
    // Function - To Activate selected Weapons
    //
    public void ActivateSelectedWeapon()
    {
        // Does nothing unless the current weapon is still marked selected and its object is
        // inactive.
        if (CurrentSelectedWeapon == null || !CurrentSelectedWeapon.IsSelected || CurrentSelectedWeapon.WeaponGM.activeSelf) { return; }
        CurrentSelectedWeapon.WeaponGM.SetActive(true);
    }
    //
    // Function - To Deactivate selected Weapons
    //
    public void DeactivateSelectedWeapon()
    {
        if (CurrentSelectedWeapon == null || !CurrentSelectedWeapon.IsSelected || !CurrentSelectedWeapon.WeaponGM.activeSelf) { return; }
        CurrentSelectedWeapon.WeaponGM.SetActive(false);
    }
    //
    // Function - To Deactivate All Weapons
    //
    public void DeactivateAllWeapons()
    {
        // Null slots and slots without a Weapon transform are skipped and keep their IsSelected
        // flag; afterwards no weapon is current and the player's WeaponId is 0.
        for (int i = 0; i < Weapons.Length; i++) {
            if (Weapons[i] == null) { continue; } ;
            if (Weapons[i].Weapon == null) { continue; } ;
            Weapons[i].IsSelected = false;
            Weapons[i].Weapon.gameObject.SetActive(false);
        }
        CurrentSelectedWeapon = null;
        PController.WeaponId = 0;
    }
    //
    // Function - check if a Weapon is currently selected
    //
    public bool HasWeaponSelected()
    {
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected)
            return true;

        return false;
    }
    //
    // Function - create / Instantiate / MuzzleFlash
    //
    void createMuzzleFlash() {
        if (CurrentSelectedWeapon.MuzzleFlashPosition == null || CurrentSelectedWeapon.MuzzleFlash == null) { return; }
        // Each shot turns the flash point a further random 0 to 359 degrees about its own z axis,
        // so successive flashes differ; the new flash is then parented to that point.
        CurrentSelectedWeapon.MuzzleFlashPosition.transform.localRotation *= Quaternion.Euler(0, 0, Random.Range(0, 360));
        var muzzleRotation = CurrentSelectedWeapon.MuzzleFlashPosition.transform.rotation;
        var muzzlePosition = CurrentSelectedWeapon.MuzzleFlashPosition.transform.position;
        GameObject muzzleFlash = (GameObject)Instantiate(CurrentSelectedWeapon.MuzzleFlash, muzzlePosition, muzzleRotation);
        TPSA_Utils.SetParentToObject(muzzleFlash, CurrentSelectedWeapon.MuzzleFlashPosition);
    }
    //
    // Function - create / Instantiate / Capsule
    //
    void createCapsule() {
        if (CurrentSelectedWeapon.Capsule == null) { return; }
        
        // The shell appears 0.2 units above the weapon with a random rotation and is pushed along
        // the ejection point's right axis, or the weapon's when no point is set, with CapsuleForce
        // plus 1 to 49.
        GameObject capsule = (GameObject)Instantiate(CurrentSelectedWeapon.Capsule, CurrentSelectedWeapon.Weapon.position + new Vector3(0, 0.2f, 0), Random.rotation);
        if (CurrentSelectedWeapon.CapsulePosition == null)
        {
            capsule.rigidbody.AddForce(CurrentSelectedWeapon.Weapon.right * (CurrentSelectedWeapon.CapsuleForce + Random.Range(1, 50)));
        }
        else
        {
            capsule.rigidbody.AddForce(CurrentSelectedWeapon.CapsulePosition.right * (CurrentSelectedWeapon.CapsuleForce + Random.Range(1, 50)));
        }
    }
    //
    // Function - create / Instantiate / BulletMark
    //
    void createBulletMark(RaycastHit hit)
    {
    }
    //
    // Function - While shooting with any Weapon
    //
    public void WhileShooting()
    {
        // Each call with ammo left fires one shot and spends one bullet, whatever BulletPerShot
        // is; the rate of fire is set by whoever calls this.
        if (CurrentSelectedWeapon.BulletsLeft > 0) {

            // Each shot eases the crosshair toward its maximum size, 120 pixels by default.
            crosshairCurretSize = Mathf.SmoothDamp(crosshairCurretSize, crosshairMaxSize, ref crosshairAnimSpeed, CrosshairSmoothTime);

            // Plays at the flash point, only when there is one and the GameSound preference is 1.
            // A missing key reads as 0, so it stays silent.
            if (CurrentSelectedWeapon.ShootSound != null && CurrentSelectedWeapon.MuzzleFlashPosition != null & PlayerPrefs.GetInt("GameSound") == 1)
            {
                TPSA_Utils.PlaySoundAtPosition(CurrentSelectedWeapon.ShootSound, CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.5f, CurrentSelectedWeapon.MuzzleFlashPosition, 1.0f);
            }

            // Bullets
            CurrentSelectedWeapon.BulletsLeft--;

            // Instantiate Capsule - Example: Ejection port
            createCapsule();
            // Instantiate MuzzleFlash
            createMuzzleFlash();
            
            if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Raycast) { // Fire by raycast
                RaycastFire();
            } else if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Physics) { // use real physics Fire object ( Physics )
                PhysicsFire();
            } else if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Trajectory) { // Force Launch Fire Object ( trajectory )
                TrajectoryFire();
            }

        } else {
            // With an empty magazine the click plays at most once a second, through the same gate
            // the hit effect sound uses.
            if (lastTimePlayedFX < Time.time) {
                lastTimePlayedFX = Time.time + 1.0f;

                if (CurrentSelectedWeapon.NoBulletsSound != null && CurrentSelectedWeapon.MuzzleFlashPosition != null & PlayerPrefs.GetInt("GameSound") == 1)
                {
                    TPSA_Utils.PlaySoundAtPosition(CurrentSelectedWeapon.NoBulletsSound, CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.5f, CurrentSelectedWeapon.MuzzleFlashPosition, 1.0f);
                }
            }
        }
    }
    //
    // Function - While Reloading with any Weapon
    //
    public void WhileReloading()
    {
        // Reloading draws one box, and only while a box remains.
        if (CurrentSelectedWeapon.BulletBoxCount > 0)
        {
            UseBulletBox();
        }
    }
    //
    // Function - Use Bullet Box
    //
    public void UseBulletBox()
    {
        // A negative box count is reset to 0. A box refills the magazine to MaxBullets without
        // adding what is left: with 3 left and MaxBullets 30, one box gives 30, not 33.
        if (CurrentSelectedWeapon.BulletBoxCount <= 0) { CurrentSelectedWeapon.BulletBoxCount = 0; return; }
        CurrentSelectedWeapon.BulletBoxCount--;
        CurrentSelectedWeapon.BulletsLeft = CurrentSelectedWeapon.MaxBullets;
    }
    //
    // Function - Pick Up a weapon
    //
    public void PickUpWeapon(int weaponId)
    {
        // Every slot with that id becomes owned and is selected; an id that matches no slot
        // changes nothing.
        foreach (TPSA_WeaponConfig wp in Weapons) {
            if (wp.WeaponId == weaponId) {
                wp.HasWeapon = true;
                SelectWeapon(weaponId);
            }
        }
    }
    //
    // Function - Pick Up a bullet box
    //
    public void PickBulletBox(int quantity, TPSA_BulletType.Type bulletType)
    {
        // Adds the quantity to every weapon of that bullet type, owned or not, capped at its
        // BulletBoxMax: 3 boxes plus 5 with a maximum of 6 gives 6.
        foreach (TPSA_WeaponConfig wp in Weapons) {
            if (wp.BulletType == bulletType) {
                wp.BulletBoxCount += quantity;
                if (wp.BulletBoxCount > wp.BulletBoxMax) {
                    wp.BulletBoxCount = wp.BulletBoxMax;
                }
            }
        }
    }
    //
    // Function - To calculate Distance if player is aiming at anything
    //
    private void CalculateDistance(float _range)
    {
        // Runs only while aiming with a current weapon that has a muzzle point; otherwise the
        // distance and flag keep their last values.
        if (!PController.IsAimed || CurrentSelectedWeapon == null || CurrentSelectedWeapon.MuzzleFlashPosition == null) { return; }

        RaycastHit hit;
        // The ray leaves the main camera through the screen centre, but the distance is measured
        // from the character.
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f,0.5f, 0));
        bool hitTagged = false;

        if (Physics.Raycast(ray, out hit, _range)) {
            // A hit on an untagged or empty-tag collider leaves DistanceToTarget at its previous
            // value and counts as no target.
            if (hit.collider != null && hit.collider.tag != null && hit.collider.tag != string.Empty && hit.collider.tag != "Untagged") {
                hitTagged = true;
                DistanceToTarget = Vector3.Distance(hit.point, PController.AimController.Character.position);
            }
        }else {
            hitTagged = false;
            DistanceToTarget = _range;
        }
        if (DistanceToTarget > 0 && DistanceToTarget < MinimumDistanceToAim && hitTagged) {
            ReachMinimumDistance = true;
        } else {
            ReachMinimumDistance = false;
        }
    }
    //
    // Function - Instantiate Particle based on RaycastHit
    //
    GameObject InstantiateParticle(RaycastHit hit, GameObject particle)
    {
        // Turns the prefab's up axis onto the surface normal and parents it to the hit object so
        // it follows that object.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
        GameObject newParticle = (GameObject)Instantiate(particle, hit.point, rotation);
        newParticle.transform.parent = hit.transform;
        return newParticle;
    }
    //
    // Function - Melee Combat / Pick / Knife
    //
    public void MeleeAttack(GameObject gm, RaycastHit hit)
    {
        // Builds a damage record with an empty ray and the caller's hit, and sends ReceiveDamage
        // up from gm's collider through its parents; a missing receiver is not an error.
        TPSA_Damage dam = new TPSA_Damage();
        dam.hit = hit;
        dam.collider = gm.collider;
        dam.ray = new Ray();
        dam.Damage = CurrentSelectedWeapon.Damage;
        dam.Power = CurrentSelectedWeapon.Power;
        gm.collider.SendMessageUpwards("ReceiveDamage", dam, SendMessageOptions.DontRequireReceiver);
        //
        // Particle 
        GameObject selectedParticle = TPSA_HitParticle.Instance.SelectHitParticle(gm.collider.tag);
        if (selectedParticle != null) {
            InstantiateParticle(hit, selectedParticle);
        }
    }
    //
    // Function - Raycast Fire / Bullet
    //
    private void RaycastFire()
    {
        if (!HasWeaponSelected()) { return; }
        for (int i = 0; i < CurrentSelectedWeapon.BulletPerShot; i++) {

            // Each pellet gets its own viewport jitter: with Accuracy 0.02 each coordinate falls
            // between 0.48 and 0.52.
            Ray ray = PController.PCamera.CameraObject.ViewportPointToRay(new Vector3(0.5f + Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0.5f + Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0));

            RaycastHit hit;

            // Pellets that hit nothing within ShootRange have no effect.
            if (Physics.Raycast(ray, out hit, CurrentSelectedWeapon.ShootRange)) {

                // Direction points from the hit back to the muzzle, or along the ray without one,
                // so the negated force pushes the body away from the shooter.
                Vector3 Direction = CurrentSelectedWeapon.MuzzleFlashPosition == null ? -ray.direction : -(hit.point - CurrentSelectedWeapon.MuzzleFlashPosition.position).normalized;

                // Any rigidbody is pushed, tagged or not; the sounds, particles and damage below
                // apply only to tagged colliders.
                if (hit.rigidbody) {
                    hit.rigidbody.AddForceAtPosition(-CurrentSelectedWeapon.Power * Direction, hit.point);
                }
                if (hit.collider != null && hit.collider.tag != null && hit.collider.tag != string.Empty && hit.collider.tag != "Untagged") {

                    // The "Enemy" tag gets a GetDamage message with a fixed 100; the ReceiveDamage
                    // record below depends on the object's name being "Enemy" instead.
                    if(hit.collider.gameObject.tag=="Enemy")
                        hit.collider.gameObject.SendMessage("GetDamage", 100, SendMessageOptions.DontRequireReceiver);

                    // Temp FX Handling
                    int fxRoll = Random.Range(0, 6);
                    
                    // Rolls 0 and 3 out of 0 to 5, about one pellet in three, may play a random
                    // effect sound, and only once the shared one-second gate has passed.
                    if (fxRoll == 0 || fxRoll == 3 || fxRoll == 6) {
                        if(lastTimePlayedFX < Time.time && PlayerPrefs.GetInt("GameSound")==1) {
                            lastTimePlayedFX = Time.time + 1.0f;
                            TPSA_Utils.PlaySoundAtPosition(TPSA_Sounds.Instance.SelectRandomFxAudio(), hit.point, 1, hit.transform, 1);
                        }
                    }


                    // Particles Handling
                    GameObject selectedParticle = TPSA_HitParticle.Instance.SelectHitParticle(hit.collider.tag);

                    if (selectedParticle != null) {
                        InstantiateParticle(hit, selectedParticle);
                    }

                    // Audio Handling
                    if (lastTimePlayedHit < Time.time && PlayerPrefs.GetInt("GameSound") == 1)
                    {
                        // Surface hit sounds play at most every 0.3 seconds across all pellets and
                        // shots.
                        lastTimePlayedHit = Time.time + 0.3f;
                        TPSA_Utils.PlaySoundAtPosition(TPSA_Sounds.Instance.SelectHitAudio(hit.collider.tag), hit.point, 1, hit.transform, 1.6f);
                    }

                    //
                    // Damage Handling - Hit
                    if (hit.collider.gameObject.name == "Enemy")
                    {
                        TPSA_Damage dam = new TPSA_Damage();
                        dam.hit = hit;
                        dam.collider = hit.collider;
                        dam.ray = ray;
                        dam.Damage = CurrentSelectedWeapon.Damage;
                        dam.Power = CurrentSelectedWeapon.Power;
                        // The record carries the weapon's Damage and Power along with the hit and
                        // the pellet's ray.
                        hit.collider.SendMessageUpwards("ReceiveDamage", dam, SendMessageOptions.DontRequireReceiver);
                    }
                    selectedParticle = null;
                }
            }
        }
    }
    //
    // Function - Physics Fire / Object
    //
    private void PhysicsFire()
    {
        // Needs both a prefab and a spawn point; without them the bullet spent in WhileShooting
        // launches nothing.
        if (CurrentSelectedWeapon.PhysicsFireObject != null && CurrentSelectedWeapon.PhysicsFireObjectPosition != null) {
            TPSA_Damage dam = new TPSA_Damage();
            dam.hit = new RaycastHit();
            dam.collider = null;
            dam.ray = new Ray();
            dam.Damage = CurrentSelectedWeapon.Damage;
            dam.Power = CurrentSelectedWeapon.Power;


            RaycastHit hit;

            Ray ray = PController.PCamera.CameraObject.ViewportPointToRay(new Vector3(0.5f + Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0.5f + Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0));
            Physics.Raycast(ray, out hit, CurrentSelectedWeapon.ShootRange);

            GameObject fire = (GameObject)Instantiate(CurrentSelectedWeapon.PhysicsFireObject, CurrentSelectedWeapon.PhysicsFireObjectPosition.position, CurrentSelectedWeapon.PhysicsFireObjectPosition.rotation);
            TPSA_PhysicsFireObject physicsFireObject = fire.GetComponent<TPSA_PhysicsFireObject>();
            // The projectile carries a damage record with no hit, collider or ray filled in.
            physicsFireObject.DamageInformation = dam;
            Rigidbody rb = fire.rigidbody;
            // Non-kinematic and non-trigger, so physics moves the projectile and it collides as a
            // solid body.
            rb.isKinematic = false;
            rb.collider.isTrigger = false;

            // Handed to FixedUpdate, which pushes it on every physics step while it stays active.
            physicsObject = fire;
        }
    }
    //
    // Function - Trajectory Fire / Object
    //
    private void TrajectoryFire()
    {
        TPSA_Damage dam = new TPSA_Damage();
        dam.hit = new RaycastHit();
        dam.collider = null;
        dam.ray = new Ray();
        dam.Damage = CurrentSelectedWeapon.Damage;
        dam.Power = CurrentSelectedWeapon.Power;


        // Requires PhysicsFireObject and PhysicsFireObjectPosition to be set on the weapon.
        GameObject fire = (GameObject)Instantiate(CurrentSelectedWeapon.PhysicsFireObject, CurrentSelectedWeapon.PhysicsFireObjectPosition.position, CurrentSelectedWeapon.PhysicsFireObjectPosition.rotation);
        TPSA_PhysicsFireObject physicsFireObject = fire.GetComponent<TPSA_PhysicsFireObject>();
        physicsFireObject.DamageInformation = dam;
        Rigidbody rb = fire.rigidbody;
        rb.isKinematic = false;
        rb.collider.isTrigger = false;
        // Velocity is cleared before a single impulse, so the launch comes only from
        // GetStartingVelocity, which in Impulse mode changes velocity by that amount divided by
        // the mass.
        rb.velocity = Vector3.zero;
        rb.AddForce(PController.GetStartingVelocity(),ForceMode.Impulse);
    }
    //
    // Function - Change to the next weapon
    //
    public void ChangeWeapon()
    {
        // The scope is switched off before switching weapons.
        ZoomOff();
        int l = Weapons.Length;
        int currentIndex = GetCurrentWeaponIndex();
        if (currentIndex < l) {
            SelectNextWeapon();
        } else {
            SelectPrevWeapon();
        }
    }
    //
    // Function - Zoom Off
    //
    public void ZoomOff()
    {
        if (CurrentSelectedWeapon != null) {
            // Only a weapon that uses a scope clears the scope flag.
            if (CurrentSelectedWeapon.UseScope) {
                ActivateScope = false;
            }
        }
    }
}
