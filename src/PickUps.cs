/*
 * Drives a collectible that grows from zero scale on spawn, spins or faces away from the camera,
 * and destroys itself after destroyTime. When the player touches it, OnTriggerEnter applies the
 * effect for its type. It then points the pickup at a coin or pickup target, reparents it beside
 * that target, silences it through pickedUp, and spawns any pop-out text. After that, Update calls
 * MoveToTarget each frame, which slides and shrinks the pickup toward the target and destroys it
 * on arrival.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PickUps : MonoBehaviour
{
    /// <summary>
    /// Settings for the optional floating text spawned where the pickup is taken.
    /// </summary>
    [System.Serializable]
    public class TextPopOut
    {
        public GameObject _3DText;
        public string text;
        public bool doPopOut = true;
    }

    public PickUpType pickUpType;
    public float value;
    public float duration;
    public float rotationSpeed;
    private AudioSource audioSource;
    private SphereCollider sphereCollider;
    public MeshRenderer[] meshRenderer;
    public GameObject[] particleGameObject;
    public TextPopOut textPopOut;
    private Transform target;

    /// <summary>
    /// Lifetime in seconds; the timer starts in Start whether or not the pickup is taken.
    /// </summary>
    public float destroyTime = 10f;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        sphereCollider = GetComponent<SphereCollider>();

        GameObject list = GameObject.Find("_PickupsList");
        if (list != null)
            transform.SetParent(list.transform);

        Destroy(gameObject, destroyTime);

        // Keeps the prefab scale, sets the scale to zero, and tweens back up to it over 0.5
        // seconds.
        Vector3 lastScale = transform.localScale;

        transform.localScale = Vector3.zero;

        LeanTween.scale(gameObject, lastScale, 0.5f);
    }

    void Update()
    {
        // A positive rotationSpeed spins the pickup about the y axis. Otherwise its forward points
        // away from the camera horizontally, and zeroing y keeps it upright.
        if (rotationSpeed > 0)
            transform.Rotate(Vector3.up, Time.deltaTime * rotationSpeed);
        else
        {
            var lookPos = transform.position - Camera.main.transform.position;
            lookPos.y = 0;
            var rotation = Quaternion.LookRotation(lookPos);
            transform.rotation = rotation;
        }

        // target is set only on pickup, so the move starts only after the pickup is taken.
        if (target != null)
            MoveToTarget();
    }

    /// <summary>
    /// Disabling the collider stops a second trigger from applying the effect again.
    /// </summary>
    public void pickedUp()
    {
        for (int i = 0; i < particleGameObject.Length; i++)
            Destroy(particleGameObject[i]);

        audioSource.Play();
        sphereCollider.enabled = false;
    }

    IEnumerator doPickedUp()
    {
        yield return new WaitForSeconds(audioSource.clip.length + 0.5f);
    }

    void DoTextPopOut()
    {
        if (textPopOut.doPopOut && textPopOut._3DText != null)
        {
            GameObject popOutText = (GameObject)Instantiate(this.textPopOut._3DText, transform.position, Quaternion.identity);

            // Coin types use the PopOutCoin component and the others use PopOutPickup, so the
            // prefab in _3DText must carry the matching one.
            if (pickUpType == PickUpType.COIN || pickUpType == PickUpType.COIN_CHEST)
                popOutText.GetComponent<PopOutCoin>().SetText(textPopOut.text);
            else
                popOutText.GetComponent<PopOutPickup>().SetText(textPopOut.text);

            popOutText.name = pickUpType.ToString();
        }
    }

    /// <summary>
    /// Compares local positions, which works because OnTriggerEnter gives the pickup the target's
    /// parent. Lerping by 5 * deltaTime each frame closes a fixed share of the gap, so the pickup
    /// slows as it nears.
    /// </summary>
    void MoveToTarget()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, target.localPosition, Time.deltaTime * 5f);
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 5f);

        Vector3 _yourVector3 = transform.localPosition;
        Vector3 _vectorToCompare = target.localPosition;

        // The margin is relative: the pickup is destroyed once its distance to the target is at
        // most 5% of its own local position's length. For example, at local position (0, 0, 20)
        // the threshold is 1 unit.
        float _errorMargin = 0.05f;

        //check to see if the values are within the margin set, and if so destroy them
        if ((_yourVector3 - _vectorToCompare).sqrMagnitude <= (_yourVector3 * _errorMargin).sqrMagnitude)
        {
            Destroy(gameObject);
        }
    }

    public void KillAll()
    {
        // Looks at targets within 200 units of the player and scores and kills each living hostile
        // that is not a boss.
        List<Transform> targets = TargetsManager.GetClosestTargets(PlayerManager.GetPlayer(), 200f);

        for (int i = targets.Count - 1; i > -1; i--)
        {
            if (targets[i] != null)
            {
                Target t = targets[i].GetComponent<Target>();
                if (
                    t != null
                    && t.basicParameters.type == Target.Type.Hostile
                    && !t.boss && t.alive
                )
                {
                    t.AddScore();
                    t.DoScorePopOut();
                    t.Kill();
                }
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Only a collider tagged Player takes the pickup.
        if (col.CompareTag("Player"))
        {
            switch (pickUpType)
            {
                case PickUpType.SLOWMO:
                    InGameGUI inGameGUI = GameObject.Find("_InGameUI").GetComponent<InGameGUI>();
                    Transform playerSpaceship = PlayerManager.GetPlayer().parent;
                    UpgradeManager upgradeManager = playerSpaceship.GetComponent<UpgradeManager>();

                    // Enables the slow-motion button only while slow motion is not already on;
                    // this pickup does not start it.
                    if (!upgradeManager.doSlowMo)
                        inGameGUI.slowMoButton.GetComponent<Button>().interactable = true;
                    break;
                case PickUpType.COIN:
                    // The cast truncates, so a value of 2.9 gives 2 coins.
                    PlayerManager.AddCoins((int)value);
                    break;
                case PickUpType.COIN_CHEST:
                    PlayerManager.AddCoins((int)value);
                    break;
                case PickUpType.HEALTH:
                    PlayerManager.RestoreHealth(value);
                    break;
                case PickUpType.MAX_FIRE_POWER:
                    Transform playerSpaceship2 = PlayerManager.GetPlayer().parent;
                    UpgradeManager upgradeManager2 = playerSpaceship2.GetComponent<UpgradeManager>();

                    // Max power is granted only when the upgrade is not already at its maximum.
                    if (!upgradeManager2.GetMaxUpgradeStatus())
                        upgradeManager2.MaxPower (duration);
                    break;
                case PickUpType.BOMB:
                    KillAll();
                    break;
                case PickUpType.SHIELD:
                    PlayerManager.RestoreShield(value);
                    break;
            }

            if (pickUpType == PickUpType.COIN || pickUpType == PickUpType.COIN_CHEST)
                target = GameObject.Find("_CoinTarget").transform;
            else
                target = GameObject.Find("_PickupTarget").transform;

            // Reparenting puts the pickup in the same space as the target, so the local positions
            // in MoveToTarget can be compared.
            transform.SetParent(target.parent.transform);

            pickedUp();

            DoTextPopOut();
        }
    }
}
