using UnityEngine;
using UnityEngine.UI;

public class MovementController : MonoBehaviour
{
    [SerializeField]
    private float speed, rot, xDirection, zDirection, rSpeed, repairTime, startTime,
        charge;

    [SerializeField]
    private GameObject gameMaster, hole, spark;

    [SerializeField]
    private Text chargeText;

    private Animator aniController;

    private Rigidbody Rig;

    private Vector3 currentDirection;

    private bool canRepair, charging;
   
    // Start is called before the first frame update
    private void Start()
    {
        //lock cursor to the center
        Cursor.lockState = CursorLockMode.Locked;

        Cursor.visible = false;

        //rigidbody
        Rig = GetComponent<Rigidbody>();

        aniController = GetComponent<Animator>();

        gameMaster = GameObject.Find("Game Master");

        canRepair = false;

        charging = false;

        repairTime = startTime;

        charge = 100;
    }

    // Update is called once per frame
    private void Update()
    {
        //camera control
        Rotate();

        //player movement control
        MoveForward();

        //repair system
        Repair();

        //see how much charge is left
        Charge();
    }

    // moves player forward
    private void MoveForward()
    {
        if (Input.GetAxis("Vertical") > 0)
        {

            // Velocity is set only while input is held, so it keeps its last value on release;
            // moving forward goes along negative local up.
            Rig.velocity = transform.up * -speed;

        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            Rig.velocity = transform.up * speed;
        }
    }

    // rotates the player
    private void Rotate()
    {
        // Mouse X spins about local Z, which works with movement along local up.
        transform.Rotate(new Vector3(0, 0, Input.GetAxis("Mouse X") * rot));
    }



    //repair method
    private void Repair()
    {
        if (canRepair)
        {
            //uses i input repairing hole
            if (Input.GetAxis("Interact") != 0 && charge > 0)
            {
                // Repair time is not reset on leaving a hole, so progress carries to the next
                // hole.
                repairTime -= Time.deltaTime;
                // Drain is per frame, not per second: 100 charge covers 10000 frames of repairing.
                charge -= .01f;
                spark.SetActive(true);
            }
            else
            {
                spark.SetActive(false);
            }

            //if repair count down is complete remove hole
            if (repairTime < 0)
            {
                canRepair = false;

                // Reset before the next hole so every repair takes the full startTime.
                repairTime = startTime;

                spark.SetActive(false);

                // Each repair gives back 3 health, capped at 100 by FallingApart.
                FallingApart.Heal();

                Destroy(hole);
            }
                

        }
    }

    private void Charge()
    {
        if(charging)
        {
            // Per frame as well: 0.1 refills from 0 to 100 in 1000 frames.
            charge += .1f;
        }

        if(charge > 100)
        {
            charge = 100;
        }

        chargeText.text = "Charge: " + charge.ToString("f0");
    }

    private void OnTriggerEnter(Collider other)
    {
        //can repair nearby holes
        if (other.gameObject.tag == "Damage")
        {
            // Only the most recent hole entered is kept, and it is the one destroyed.
            hole = other.gameObject;

            canRepair = true;
        }

        if(other.gameObject.tag == "Recharger")
        {
            charging = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        //when leaves area can't repair nearby holes
        if (other.gameObject.tag == "Damage")
        {
            hole = null;
            spark.SetActive(false);
            canRepair = false;
        }

        if (other.gameObject.tag == "Recharger")
        {
            charging = false;
        }
    }
}
