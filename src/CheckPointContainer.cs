/*
 * Runs a checkpoint course made of this object's children. Only the first child starts active, and
 * each checkpoint the player passes turns on the next one. The root GameManager receives the
 * "passed / total" text and the count, and reaching the total completes the game. The three reset
 * buttons put the player back at the last checkpoint passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPointContainer : MonoBehaviour
{

    [SerializeField]
    private int totalCheckPoints;
    public int currentCheckPoint;
    GameManager game_manager;
    public Button btnResetCar, btnResetBike, btnCycle;


    void OnEnable()
    {
        // This is cached here because Start uses it and Unity calls OnEnable before Start. The
        // hierarchy root must carry a GameManager.
        game_manager = transform.root.GetComponent<GameManager>();
    }
    void Start()
    {
        //Get Total Number Of Checkpoints
        totalCheckPoints = transform.childCount;

        //Deactivate All CheckPoints Except First One
        for (int check = 0; check < totalCheckPoints; check++)
        {
            if (check == 0)
            {
                transform.GetChild(check).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(check).gameObject.SetActive(false);
            }
        }

        game_manager.updateCheckPoints(currentCheckPoint.ToString() + " / " + totalCheckPoints.ToString());

        btnResetCar.onClick.AddListener(() => { ResetPlayer(); });
        btnResetBike.onClick.AddListener(() => { ResetPlayer(); });
        btnCycle.onClick.AddListener(() => { ResetPlayer(); });
    }
    public void countCheckPoints()
    {
        game_manager.updateCheckPoints(currentCheckPoint.ToString() + " / " + totalCheckPoints.ToString());
        game_manager.setCheckPoints(currentCheckPoint);
        // With 5 children, passing the fifth makes the count 5 and ends the game. Passing the
        // first makes it 1, which turns on child 1, the second checkpoint.
        if (currentCheckPoint == totalCheckPoints)
        {
            transform.root.GetComponent<GameManager>().GameComplete();
        }
        else
        {
            transform.GetChild(currentCheckPoint).gameObject.SetActive(true);
        }
    }

    public void ResetPlayer()
    {
        // The player goes to the last checkpoint passed (child count-1), or to the first child if
        // none has been passed yet. It faces that checkpoint's local yaw plus 90 degrees.
        if (currentCheckPoint > 0)
        {
            transform.root.GetComponent<GameManager>().getPlayer(ModeSelection.vehicleType).transform.position = transform.GetChild(currentCheckPoint - 1).position;
            transform.root.GetComponent<GameManager>().getPlayer(ModeSelection.vehicleType).transform.rotation = Quaternion.Euler(new Vector3(transform.GetChild(currentCheckPoint - 1).localEulerAngles.x, transform.GetChild(currentCheckPoint - 1).localEulerAngles.y + 90, transform.GetChild(currentCheckPoint - 1).localEulerAngles.z));
        }
        else
        {
            transform.root.GetComponent<GameManager>().getPlayer(ModeSelection.vehicleType).transform.position = transform.GetChild(0).position;
            transform.root.GetComponent<GameManager>().getPlayer(ModeSelection.vehicleType).transform.rotation = Quaternion.Euler(new Vector3(transform.GetChild(0).localEulerAngles.x, transform.GetChild(0).localEulerAngles.y + 90, transform.GetChild(0).localEulerAngles.z));
        }
    }
}
