using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Transform plane;
    [System.Serializable]
    public class InvertAxes
    {
        public bool xAxis;
        public bool yAxis;
    }
    public InvertAxes invertAxes;
    public Vector2 sensitivity;
    public float sensitivityRoll;

    [HideInInspector]
    public bool alternateMovement;
    public float forwardSpeed;
    private float originalForwardSpeed;
    public float boostSpeed;
    private bool doBoost;
    public float lookAtSpeed;
    public float moveToSpeed;
    public float zPosition;
    public float distanceFromReticle;
    public Transform reticle3D;
    public Transform reticle2D;
    public Clamp playerClamp;
    public Clamp reticleClamp;

    private float minY;
    private float maxY;

    // rotazione
    private Rigidbody playerRB;
    public float velocitaBase = 10f;
    private float rotazione;
    private float roll;
    private float yaw;

    void Start()
    {
        minY = reticleClamp.minY;
        maxY = reticleClamp.maxY;
        // The speed is saved before any boost, because NoBoost eases back to this value.
        originalForwardSpeed = forwardSpeed;

        SetPlayer();
    }

    void SetPlayer()
    {
        Transform target = PlayerManager.GetPlayer();
        if (target != null)
        {
            plane = target;
        }
    }

    void FixedUpdate()
    {
        // Forward flight keeps running after health reaches zero; only steering and the reticle
        // stop.
        PlayerFoward();

        if (PlayerManager.GetHealth() > 0)
        {
            PitchYawRoll();
            PlayerControl();
            Reticle3DControl();
        }
    }

    void PlayerFoward()
    {
        if (doBoost)
        {
            // Boost eases toward boostSpeed at a rate of 5 per second instead of jumping, so
            // DoBoost and NoBoost give a smooth speed change either way.
            forwardSpeed = Mathf.Lerp(forwardSpeed, boostSpeed, 5f * Time.deltaTime);
        }
        else
        {
            forwardSpeed = Mathf.Lerp(forwardSpeed, originalForwardSpeed, 5f * Time.deltaTime);
        }

        // The forward motion uses scaled deltaTime, so during slow motion the plane itself slows
        // down with the world.
        transform.position += transform.forward * forwardSpeed * Time.deltaTime;
    }

    public void DoBoost()
    {
        doBoost = true;
    }

    public void NoBoost()
    {
        doBoost = false;
    }

    void PitchYawRoll()
    {
        var x_rot = Input.GetAxisRaw("Mouse X");
        var z_rot = Input.GetAxisRaw("Mouse Y");
        // A touch in the lower-right area (x above 70% of the width, y below half the height) is
        // skipped as a button press. Otherwise the last remaining touch overrides the mouse axes.
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                float coordinateSchermoX = Input.touches[i].position.x / Screen.width;
                float coordinateSchermoY = Input.touches[i].position.y / Screen.height;

                if (coordinateSchermoX > 0.7f)
                {
                    if (coordinateSchermoY < 0.5f)
                    {
                        Debug.Log("buttons");
                        continue;
                    }
                }

                x_rot = Input.touches[i].deltaPosition.x;
                z_rot = Input.touches[i].deltaPosition.y;
            }
        }

        // plane is set only in Start, when PlayerManager returns a player; if it was null this
        // line throws.
        playerRB = plane.GetComponent<Rigidbody>();
        Quaternion quatDeltaRot = Quaternion.identity;
        //  rotazione dipende da input di rotazione, velocità e orrizontale max raggiugibile
        rotazione = x_rot * sensitivityRoll * Time.deltaTime / Time.timeScale;
        //  yaw è proporzionale alla rotazione * velocitàBase  
        yaw = rotazione * velocitaBase * Time.deltaTime / Time.timeScale;
        // la rotazione intorno all'asse z è proporzionale allo yaw
        roll = yaw * 0.75f;

        // The roll is negated so that moving right banks the plane to the right.
        quatDeltaRot.eulerAngles = new Vector3(0, 0, -roll);

        //confronto magnitudo angolo in gradi sull'asse z
        float zAngle = playerRB.rotation.eulerAngles.z;
        // eulerAngles.z is in 0..360, or a small negative just below zero, which this turns
        // positive. Bank limits are checked as 0..25 or 335..360.
        if (zAngle < 0) { zAngle = zAngle * -1; }
        /* controllo rotazione e applico modifiche
        * - angoli da 0 a 25
        */
        if ((zAngle >= 0 && zAngle <= 25) ||
            //oppure se angoli da 335 360
            ((zAngle < 360 && zAngle >= 360 - 25)))
        {
            //allora assegno una modifica in base all input
            playerRB.rotation *= quatDeltaRot;

        }
        else
        {
            // Outside the allowed bank, input is ignored and the plane is snapped back to 24 or
            // 336 degrees when it has just overshot (25..30 or 330..335).
            playerRB.angularVelocity = Vector3.zero;
            //se mi trovo nel range dell'overflow
            if (zAngle > 25 && zAngle < 30)
            {
                playerRB.rotation = Quaternion.AngleAxis(24f, Vector3.forward * Time.deltaTime / Time.timeScale);
            }
            else if (zAngle > 330 && zAngle < 335)
            {
                playerRB.rotation = Quaternion.AngleAxis(336, Vector3.forward * Time.deltaTime / Time.timeScale);
            }
        }

        //se non ci sono movimenti
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Horizontal") == 0)
        {
            //azzero vel angolare
            playerRB.angularVelocity = Vector3.zero;
            //faccio un lerp verso la posizione di rotazione 0, rallentando
            playerRB.rotation = Quaternion.Lerp(playerRB.rotation, Quaternion.identity, 3f * Time.deltaTime / Time.timeScale);
        }


    }

    void PlayerControl()
    {
        //calcolo posizione aereo sulla base dell'asse z della reticle
        Vector3 relPos = reticle3D.localPosition;
        // The plane trails the reticle by distanceFromReticle along local z and follows it in x
        // and y, within playerClamp.
        relPos.z = reticle3D.localPosition.z - distanceFromReticle;

        //aggiorno posizione mantenendo l'asse z
        relPos = new Vector3(Mathf.Clamp((relPos.x), playerClamp.minX, playerClamp.maxX),
                                Mathf.Clamp((relPos.y), playerClamp.minY, playerClamp.maxY),
										relPos.z);

        //assegno la posizione all'aereo
        plane.localPosition = Vector3.Lerp(plane.localPosition, relPos,
                                                    moveToSpeed * Time.deltaTime / Time.timeScale);
    }

    void Reticle3DControl()
    {
        //la reticle guarda verso la camera
        reticle3D.LookAt(Camera.main.transform.position);

        //calcolo limiti esterni reticle, massimo a sx e dx, sopra e sotto, sfruttando la posixione dell'aereo 
        //in questo modo la reticle rimane nel centro dello schermo
        reticleClamp.minY = minY - (plane.localPosition.y * 2);
        reticleClamp.maxY = maxY - plane.localPosition.y;

        var axisX = Input.GetAxisRaw("Mouse X");
        var axisY = Input.GetAxisRaw("Mouse Y");
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                float coordinateSchermoX = Input.touches[i].position.x / Screen.width;
                float coordinateSchermoY = Input.touches[i].position.y / Screen.height;

                if (coordinateSchermoX > 0.7f)
                {
                    if (coordinateSchermoY < 0.5f)
                    {
                        Debug.Log("buttons");
                        continue;
                    }
                }

                // The touch delta is scaled by sensitivity, but mouse axes are used raw; inversion
                // below applies to both.
                axisX = Input.touches[i].deltaPosition.x * sensitivity.x;
                axisY = Input.touches[i].deltaPosition.y * sensitivity.y;
            }
        }


        if (invertAxes.xAxis)
        {
            axisX = -axisX;
        }
        if (invertAxes.yAxis)
        {
            axisY = -axisY;
        }

        //limito la reticula ai valori del clamp
        reticle3D.localPosition = new Vector3(Mathf.Clamp(reticle3D.localPosition.x, reticleClamp.minX, reticleClamp.maxX),
                                                Mathf.Clamp(reticle3D.localPosition.y, reticleClamp.minY, reticleClamp.maxY),
																					zPosition);

        //controllo posizione reticle e applico modifiche sulla base del dividendo -> velocità / scalaTempo
        try
        {
            // Dividing by timeScale keeps the reticle speed the same in slow motion.
            reticle3D.localPosition += new Vector3(axisX, axisY, 0) * Time.deltaTime * moveToSpeed / Time.timeScale;
        }
        catch (UnityException e)
        {
            Debug.Log("Invalid Reticle Position - " + e.Message);
        }
    }

    /// <summary>
    /// Not called from anything shown here.
    /// </summary>
    void Reticle2DControl()
    {
        if (alternateMovement)
        {
            reticle2D.gameObject.SetActive(true);
            reticle2D.position = Input.mousePosition;
        }
        else
        {
            reticle2D.gameObject.SetActive(false);
            float axisX = Input.GetAxis("Horizontal") * sensitivity.x * 5;
            float axisY = Input.GetAxis("Vertical") * sensitivity.y * 5;
            reticle2D.position += new Vector3(axisX, axisY, reticle2D.position.z) * Time.deltaTime / Time.timeScale;
        }
    }

    ///
    /// Clamping Angle method
    ///
    float ClampAngle(float angle, float min, float max)
    {
        if (min < 0 && max > 0 && (angle > max || angle < min))
        {
            angle -= 360;
            if (angle > max || angle < min)
            {
                if (Mathf.Abs(Mathf.DeltaAngle(angle, min)) < Mathf.Abs(Mathf.DeltaAngle(angle, max)))
                    return min;
                else return max;
            }
        }
        else if (min > 0 && (angle > max || angle < min))
        {
            angle += 360;
            if (angle > max || angle < min)
            {
                if (Mathf.Abs(Mathf.DeltaAngle(angle, min)) < Mathf.Abs(Mathf.DeltaAngle(angle, max)))
                    return min;
                else return max;
            }
        }

        if (angle < min) return min;
        else if (angle > max) return max;
        else return angle;
    }
}
