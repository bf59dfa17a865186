/*
 * Drives a physics-based crushing wall. A Rigidbody head held by a ConfigurableJoint slides along
 * the wall's local x between headPositionMin (open) and headPositionMax (closed). Each physics
 * step pushes it with a constant force, and LateUpdate stretches the body to follow it. A visible
 * player entering the detector trigger starts closing, and once the head is closed Update waits
 * delayToOpenAfterClosed seconds and opens it again. Entities hit head-on while closing are pushed
 * and tracked; if the head then stays still against one for collisionStayDurationForCrushing, that
 * entity is crushed. Open and close events let other components mirror the state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrushingWall : MonoBehaviour
{
    public event System.Action TriggerOpenEvent;
    public event System.Action TriggerCloseEvent;

    public Transform headingPivot;
    public Rigidbody head;
    public Transform body;
    public Collider headCollider;
    public Collider bodyCollider;
    public Transform targetDetector;
    public CollisionMessageRelay targetDetectorCollisionRelay;
    public CollisionMessageRelay headCollisionRelay;
    public Transform anchor;
    public ConfigurableJoint joint;
    public float bodyLenghtOffset;
    public CameraShakeBehaviour collisionShaker;

    public float headPositionMin = 1.0f;
    public float headPositionMax = 3.0f;
    public float closedDistanceOffset = 0.05f;
    public float movementForce = 1000.0f;
    public int damage = 1;
    public float damageForce = 100.0f;
    public float delayToOpenAfterClosed = 3.0f;
    public float collisionStayDurationForCrushing = 0.01f;

    public bool isClosing;

    private float elapsedClosedTime;
    /// <summary>
    /// Entities hit head-on while closing that still had hp; only these can be crushed in
    /// OnHeadCollisionStay.
    /// </summary>
    private List<Entity> detectedEntities = new List<Entity>();
    private float lastCollisionStayHeadPositionX;
    private float elapsedCollisonStayTime;

    /// <summary>
    /// A negative x scale mirrors the wall, so FixedUpdate reverses the force to match.
    /// </summary>
    private bool isFlipped => transform.localScale.x < 0.0f;
    /// <summary>
    /// Open uses a fixed 0.1 tolerance, while closed uses closedDistanceOffset.
    /// </summary>
    private bool isOpened => Mathf.Abs(headPositionMin - head.transform.localPosition.x) <= 0.1f;
    private bool isClosed => Mathf.Abs(headPositionMax - head.transform.localPosition.x) <= closedDistanceOffset;

    public Vector3 headingDirection => headingPivot.forward;

    private void OnEnable()
    {
        // Head and body overlap as the body stretches, so collisions between them are ignored, and
        // this is reapplied on each enable.
        Physics.IgnoreCollision(headCollider, bodyCollider, true);
    }

    private void Start()
    {
        targetDetectorCollisionRelay.TriggerEnterEvent += OnTargetDetectorTriggerEnter;

        headCollisionRelay.CollisionEnterEvent += OnHeadCollisionEnter;
        headCollisionRelay.CollisionStayEvent += OnHeadCollisionStay;
        headCollisionRelay.CollisionExitEvent += OnHeadCollisionExit;

        // When the heading is within a dot of 0.9 of world x or world z, the head's world position
        // on the crossing axis is frozen. Other headings get no extra constraint.
        if (Mathf.Abs(Vector3.Dot(headingDirection, Vector3.right)) >= 0.9f)
        {
            head.constraints |= RigidbodyConstraints.FreezePositionZ;
        }
        else if (Mathf.Abs(Vector3.Dot(headingDirection, Vector3.forward)) >= 0.9f)
        {
            head.constraints |= RigidbodyConstraints.FreezePositionX;
        }

        // The joint anchor sits at the middle of the travel and the limit is half its length, so
        // the joint allows exactly min to max. With 1 and 3, the anchor is at 2 and the limit is
        // 1.
        Vector3 anchorLocalPosition = anchor.localPosition;
        anchorLocalPosition.x = (headPositionMax + headPositionMin) / 2.0f;
        anchor.localPosition = anchorLocalPosition;

        SoftJointLimit linearLimit = joint.linearLimit;
        linearLimit.limit = (headPositionMax - headPositionMin) / 2.0f;
        joint.linearLimit = linearLimit;

        // The detector trigger is scaled to the travel length and centred on the anchor, so it
        // covers the same range.
        Vector3 targetDetectorLocalScale = targetDetector.localScale;
        targetDetectorLocalScale.x = headPositionMax - headPositionMin;
        targetDetector.localScale = targetDetectorLocalScale;
        targetDetector.localPosition = anchorLocalPosition;
    }

    private void Update()
    {
        // The reopen timer runs only while closing and resting at the closed position; any other
        // state clears it.
        if (isClosed && isClosing)
        {
            elapsedClosedTime += Time.deltaTime;
            if (elapsedClosedTime > delayToOpenAfterClosed)
            {
                elapsedClosedTime = 0.0f;
                TriggerOpen();
            }
        }
        else
        {
            elapsedClosedTime = 0.0f;
        }
    }

    private void FixedUpdate()
    {
        // A sleeping head gets no force; TriggerOpen and TriggerClose wake it so that pushing
        // resumes.
        if (head.IsSleeping())
        {
            return;
        }

        // No force is applied once the head has reached the end it is moving toward, which lets it
        // settle there.
        if (isClosing && isClosed || !isClosing && isOpened)
        {
            return;
        }

        Vector3 force;
        // +1 closes and -1 opens along local x, and the vector is then turned into world space by
        // this transform.
        force.x = isClosing ? 1 : -1;
        force.y = 0.0f;
        force.z = 0.0f;

        if (isFlipped)
        {
            force.x *= -1;
        }

        force = transform.TransformDirection(force);
        head.AddForce(force * movementForce);
    }

    private void LateUpdate()
    {
        if (head.IsSleeping())
        {
            return;
        }

        Vector3 bodyLocalScale = body.localScale;
        // The body's x scale follows the head's local x plus bodyLenghtOffset, so the body
        // lengthens as the head closes.
        bodyLocalScale.x = head.transform.localPosition.x + bodyLenghtOffset;
        body.localScale = bodyLocalScale;
    }

    public void TriggerOpen()
    {
        // Without the wake-up, FixedUpdate would keep skipping a sleeping head and the new
        // direction would never take effect.
        head.WakeUp();

        elapsedClosedTime = 0.0f;
        isClosing = false;

        if (TriggerOpenEvent != null)
        {
            TriggerOpenEvent();
        }
    }

    public void TriggerClose()
    {
        head.WakeUp();

        elapsedClosedTime = 0.0f;
        isClosing = true;

        if (TriggerCloseEvent != null)
        {
            TriggerCloseEvent();
        }
    }

    private void OnHeadCollisionEnter(CollisionMessageRelay sender, Collision collision)
    {
        if (!isClosing)
        {
            return;
        }

        // Only the first contact is checked, and it counts as a frontal hit only when its normal
        // points against the heading (dot below -0.9). Glancing contacts do nothing.
        ContactPoint[] contacts = collision.contacts;
        if (contacts != null && contacts.Length > 0)
        {
            ContactPoint contactPoint = contacts[0];
            Vector3 normal = contactPoint.normal;
            float normalDot = Vector3.Dot(normal, headingDirection);
            if (normalDot < -0.9f)
            {
                Entity entity = collision.collider.GetComponent<Entity>();
                if (entity != null)
                {
                    // A CrushingWallProtector exempts the entity from the push and from tracking,
                    // but the camera shake still happens.
                    CrushingWallProtector crushingWallProtector = entity.GetComponent<CrushingWallProtector>();
                    if (crushingWallProtector == null)
                    {
                        Vector3 damageForceVector = headingDirection * damageForce;
                        entity.AddForce(damageForceVector);

                        // Entities with no hp left are not tracked, and the Contains check keeps
                        // each entity listed only once.
                        if (entity.hp > 0 && !detectedEntities.Contains(entity))
                        {
                            detectedEntities.Add(entity);
                        }
                    }
                }

                if (collisionShaker != null)
                {
                    collisionShaker.Shake();
                }
            }
        }
    }

    private void OnHeadCollisionStay(CollisionMessageRelay sender, Collision collision)
    {
        // A null entry, left by a destroyed entity, also counts as a match here.
        bool isInDetectedEntityList = false;
        for (int i = 0; i < detectedEntities.Count; i++)
        {
            if (detectedEntities[i] == null || collision.gameObject == detectedEntities[i].gameObject)
            {
                isInDetectedEntityList = true;
                break;
            }
        }

        if (!isInDetectedEntityList)
        {
            return;
        }

        bool shouldDamage = false;
        bool isNearlySamePosition = false;

        // Crushing is detected when the head stays within 0.1 of its position at the previous stay
        // event; larger movement restarts the timer. The position is stored for the next
        // comparison.
        if (Mathf.Abs(head.transform.localPosition.x - lastCollisionStayHeadPositionX) < 0.1f)
        {
            isNearlySamePosition = true;
        }

        if (isNearlySamePosition)
        {
            elapsedCollisonStayTime += Time.deltaTime;
            if (elapsedCollisonStayTime > collisionStayDurationForCrushing)
            {
                shouldDamage = true;
            }
        }
        else
        {
            elapsedCollisonStayTime = 0.0f;
        }

        lastCollisionStayHeadPositionX = head.transform.localPosition.x;

        if (shouldDamage)
        {
            Entity entity = collision.collider.GetComponent<Entity>();
            if (entity != null)
            {
                // The entity is removed first, so later stay events cannot damage it again.
                detectedEntities.Remove(entity);

                // A player with more hp than damage is vanished and respawned through the
                // PlayerCharactersManager with that damage. Any other entity, or a player with hp
                // at or below damage, is killed.
                if (entity is PlayerEntity && entity.hp > damage)
                {
                    PlayerEntity playerEntity = (PlayerEntity)entity;
                    playerEntity.Vanish();
                    Singleton<PlayerCharactersManager>.instance.RespawnPlayer(playerEntity, damage);
                }
                else
                {
                    entity.Kill();
                }
            }
        }
    }

    private void OnHeadCollisionExit(CollisionMessageRelay sender, Collision collision)
    {
        // Removes entries for the leaving object and any destroyed ones; the i-- rechecks the same
        // index after RemoveAt shifts the list.
        for (int i = 0; i < detectedEntities.Count; i++)
        {
            if (detectedEntities[i] == null || collision.gameObject == detectedEntities[i].gameObject)
            {
                detectedEntities.RemoveAt(i);
                i--;
            }
        }
    }

    private void OnTargetDetectorTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        // Closing is already under way, so the detector is ignored; an invisible player does not
        // trigger it either.
        if (isClosing)
        {
            return;
        }

        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null && !playerEntity.invisible)
        {
            TriggerClose();
        }
    }
}
