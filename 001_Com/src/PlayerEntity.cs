/*
 * Player character that owns energy, hurt handling, death and respawn, and drives its character
 * and action controllers in response. On Awake it fills energy, records its spawn pose, applies
 * saved stats and registers with PlayerCharactersManager under its character id. Damage and forces
 * are ignored outside a started mission. A hurt freezes control for hurtDuration, and Kill or
 * Vanish deactivate the object and end any hurt early. Respawn places it at the last checkpoint or
 * its start pose and reactivates it after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerEntity : Entity
{
    public CharacterId characterId;

    public PlayerCharacterController playerCharacterController;
    public PlayerActionController playerActionController;
    public PlayerAnimatorController playerAnimatorController;

    public AudioClip hurtSound;
    public AudioClip deathSound;

    private float _energy;

    // debug
    public bool gMMode;
    // Any damage kills (set when cheating is detected).
    public bool oneHitDeath { get; set; }
    /// <summary>
    /// True while ProcessHurt is waiting; it lets Kill and Vanish restore control when deactivation
    /// stops that coroutine.
    /// </summary>
    private bool isProcessingHurt;


    [Header("Energy/Attack")]

    public float energyMax = 10;
    public float energyRefillRate = 1.0f;


    public Vector3 startPosition { get; set; }

    public Quaternion startRotation { get; set; }

    public Checkpoint lastCheckpoint { get; set; }


    public float energy
    {
        get { return _energy; }
        // Clamped to 0..energyMax, so refills and costs never leave that range.
        set { _energy = Mathf.Clamp(value, 0, energyMax); }
    }


    protected override void Awake()
    {
        base.Awake();
        
        energy = energyMax;
        // Spawn pose that Respawn uses when no checkpoint has been reached.
        startPosition = transform.position;
        startRotation = transform.rotation;

        ApplySavedStats();

        // Joins the scene's characters, ordered by character id.
        Singleton<PlayerCharactersManager>.instance.AddPlayer(this, (int)characterId);
    }


    void OnDisable()
    {
        playerCharacterController.Stop();
    }


    // Update is called once per frame
    void Update()
    {
        RefillEnergy();

        if (gMMode)
        {
            // Refills hp every frame, so damage only lasts within the frame it lands.
            hp = hpMax;
        }
    }


    void ApplySavedStats()
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
            return;
        
        // A saved hpMax replaces the default and hp starts full; without a saved entry for this
        // character, the defaults stay.
        PlayerStatsData playerStatsData = GameDataManager.gameData.GetPlayerStatsData(characterId);

        if (playerStatsData != null)
        {
            hpMax = playerStatsData.hpMax;
            hp = hpMax;

            playerActionController.SetWeaponLevel(playerStatsData.weaponLevel);
        }
    }


    void RefillEnergy()
    {
        // Skips while time is stopped or the character is dead. Unscaled time keeps slow motion
        // from slowing the refill, so at rate 1 an empty bar of 10 fills in 10 seconds.
        if (Time.timeScale <= 0)
            return;

        if (hp <= 0)
            return;

        energy += energyRefillRate * Time.unscaledDeltaTime;
    }


    public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration)
    {
        if (Singleton<GameManager>.instance.gameState != GameState.Started)
            return;

        int prevHp = hp;
        // Raises damage to at least current hp: 2 against 5 hp becomes 5.
        if (oneHitDeath)
            damage = Mathf.Max(damage, hp);

        base.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration);

        // Records only hp actually lost, so blocked or reduced hits add less or nothing.
        if (hp < prevHp)
        {
            Singleton<GameManager>.instance.RecordPlayerDamageTotal(prevHp - hp);
        }
    }


    public override void AddForce(Vector3 force)
    {
        if (Singleton<GameManager>.instance.gameState != GameState.Started)
            return;

        // An inactive (dead) character takes no force.
        if (gameObject.activeInHierarchy == false)
            return;

        playerCharacterController.AddForce(force);
    }


    public override void Kill(bool showDestructionEffect = true)
    {
        base.Kill(showDestructionEffect);
        
        gameObject.SetActive(false);

        // game over
        Singleton<GameManager>.instance.GameOver();

        AudioManager.PlaySoundOneShot(deathSound);

        // Deactivating the object stops ProcessHurt, so its cleanup runs here instead.
        if (isProcessingHurt)
            EndProcessingHurt();
    }


    /// <summary>
    /// Removes the character like Kill does, but without base.Kill or game over: it spawns an
    /// optional effect from the pool, stops motion and deactivates the object.
    /// </summary>
    public void Vanish()
    {
        if (destructionEffectPrefab != null)
        {
            ObjectPool.Spawn<Transform>(destructionEffectPrefab, transform.position);
        }

        playerCharacterController.Stop();
        gameObject.SetActive(false);

        AudioManager.PlaySoundOneShot(deathSound);

        if (isProcessingHurt)
            EndProcessingHurt();
    }


    public IEnumerator Respawn(float activeDelay, int respawnDamage)
    {
        Vector3 spawnPosition = startPosition;
        Quaternion spawnRotation = startRotation;

        if (lastCheckpoint != null)
        {
            spawnPosition = lastCheckpoint.spawnPoint.position;
            spawnRotation = lastCheckpoint.spawnPoint.rotation;
        }
        
        transform.position = spawnPosition;
        transform.rotation = spawnRotation;

        // Placed while still inactive, so it reappears at the spawn point after activeDelay.
        yield return new WaitForSeconds(activeDelay);

        gameObject.SetActive(true);

        // takes damage during respawning
        if (respawnDamage > 0)
            ApplyDamage(respawnDamage, transform.position, null, true);
    }


    public override void ResetStats()
    {
        base.ResetStats();

        energy = energyMax;
    }


    protected override void OnHurt(Entity attacker)
    {
        base.OnHurt(attacker);

        StartCoroutine(ProcessHurt());

        AudioManager.PlaySoundOneShot(hurtSound);
    }


    // Only the force barrier gadget, the plasma shield, makes a player invulnerable.
    protected override void OnHitBlocked()
    {
        GameDataManager.gameData.gameStatistics.blockCount_PlasmaShield += 1;
        Messenger.Broadcast(GameMessages.BlockWithPlasmaShield);
    }


    /// <summary>
    /// Disables actions, ends any interaction, freezes movement and rotation and zeroes velocity
    /// for hurtDuration, then restores them through EndProcessingHurt.
    /// </summary>
    IEnumerator ProcessHurt()
    {
        isProcessingHurt = true;

        playerActionController.enabled = false;
        playerActionController.ForceEndInteraction();

        playerCharacterController.canMove = false;
        playerCharacterController.canRotate = false;
        playerCharacterController.Stop();

        playerAnimatorController.StartHurt();

        yield return new WaitForSeconds(hurtDuration);

        EndProcessingHurt();
    }


    void EndProcessingHurt()
    {
        isProcessingHurt = false;

        // Only the selected character regains actions; the others stay uncontrolled as the manager
        // set them.
        if (Singleton<PlayerCharactersManager>.instance.selectedPlayer == this)
            playerActionController.enabled = true;

        playerCharacterController.canMove = true;
        playerCharacterController.canRotate = true;

        playerAnimatorController.EndHurt();
    }
}
