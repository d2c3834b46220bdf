/*
 * Runs the dice table. It spawns and removes dice, throws them with random impulses, and rescales
 * them as their count grows. It also sums and tallies the faces shown in the UI. Throws come from
 * the field button or from a sudden change in device acceleration. The shared STATIC flags carry
 * the platform and lock mode to each Dice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class STATIC
{
    public static bool PHONE_MODE;
    public static bool LOCK_MODE;
}

public class Game : MonoBehaviour
{
    public Text textSum;
    public Text textNum;
    public Text[] dicetexts;

    public GameObject[] prefs;
    public List<GameObject> objs;
    public GameObject lockImgOn;
    public GameObject lockImgOff;
    public Button fieldBut;
    public Button plusBut;
    public Button minusBut;
    public Button lockBut;

    float aX, aY, aZ, anX, anY, anZ;
    float avrAcc, avrNAcc;
    float scaleDice;
    bool lockMode;
    int[] dicenums = new int[6];

    float topForce = 12.0f;
    float randMin = 5.0f;
    float randMax = 10.0f;
    float randRotMin = 1800.0f;
    float randRotMax = 3600.0f;
    float accReact = 1.5f;
    float scaleDevider = 20.0f;
    float scaleMinimim = 0.4f;

    Color colorLockedField;
    Color colorTransparent;

    void Awake()
    {
        STATIC.PHONE_MODE = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        if (STATIC.PHONE_MODE)
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start()
    {
        ResetGame();
        fieldBut.onClick.AddListener(OnFieldBut);
        plusBut.onClick.AddListener(OnPlusBut);
        minusBut.onClick.AddListener(OnMinusBut);
        lockBut.onClick.AddListener(OnLockBut);
    }

    void Update()
    {
        GetScore();
        CheckAcc();
    }

    void ResetGame()
    {
        objs = new List<GameObject>();
        colorTransparent = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        // The field colour must be captured before LockMode(false) below overwrites it with
        // transparent. Otherwise the locked colour would be lost.
        colorLockedField = fieldBut.GetComponent<Image>().color;
        LockMode(false);
        OnPlusBut();
        // The first die was already thrown inside OnPlusBut, so here it gets a second impulse.
        AllDiceImpulse();
    }

    void LockMode(bool on)
    {
        lockMode = STATIC.LOCK_MODE = on;
        lockImgOn.SetActive(lockMode);
        lockImgOff.SetActive(!lockMode);
        fieldBut.GetComponent<Image>().color =  lockMode ? colorLockedField : colorTransparent;
        // While locked, the field button is disabled, so taps can reach the dice and toggle them
        // instead of throwing.
        fieldBut.GetComponent<Button>().enabled = !lockMode;
    }

    void AllDiceImpulse()
    {
        foreach (var obj in objs)
            OneDiceImpulse(obj);
    }

    void OneDiceImpulse(GameObject obj)
    {
        Rigidbody body = obj.GetComponent<Rigidbody>();
        bool isActive = obj.GetComponent<Dice>().isActive;
        // Inactive dice become kinematic, so neither throws nor collisions move them.
        body.isKinematic = !isActive;
        if (isActive)
        {
            obj.GetComponent<Rigidbody>().AddForce(new Vector3(RandF(), topForce, RandF()), ForceMode.Impulse);
            obj.GetComponent<Rigidbody>().AddTorque(new Vector3(RandR(), RandR(), RandR()), ForceMode.Impulse);
        }
    }

    void Rescale()
    {
        foreach (var obj in objs)
        {
            // The scale shrinks by 1/20 per die and has a floor of 0.4. For example, 4 dice give 1
            // - 4/20 = 0.8, while 12 or more dice reach the 0.4 floor.
            scaleDice = 1.0f - objs.Count / scaleDevider;
            scaleDice = scaleDice < scaleMinimim ? scaleMinimim : scaleDice;
            obj.transform.localScale = new Vector3(scaleDice, scaleDice, scaleDice);
        }
    }

    void CheckAcc()
    {
        anX = Input.acceleration.x; 
        anY = Input.acceleration.y;
        anZ = Input.acceleration.z;
        // The three axes are summed and compared with the previous frame's sum. For example, -1.0
        // followed by 0.8 gives a difference of 1.8, which is above 1.5 and triggers a throw. On
        // the first frame the previous values are still 0.
        avrAcc = aX + aY + aZ;
        avrNAcc = anX + anY + anZ;
        if (Mathf.Abs(avrAcc - avrNAcc) > accReact) 
            AllDiceImpulse();
        aX = anX;
        aY = anY;
        aZ = anZ;
    }

    float RandF()
    {
        // The integer Random.Range(0, 2) yields 0 or 1, which maps to a sign of -1 or +1. The
        // result therefore has a magnitude of 5 to 10 in either direction.
        return (Random.Range(randMin, randMax) * (Random.Range(0, 2) * 2 - 1));
    }

    float RandR()
    {
        return (Random.Range(randRotMin, randRotMax) * (Random.Range(0, 2) * 2 - 1));
    }

    void GetScore()
    {
        int score = 0;
        dicenums = new int[] { 0, 0, 0, 0, 0, 0 };
        foreach (var obj in objs)
        {
            int num = obj.GetComponent<Dice>().number;
            score += num;
            // A face of 0 (a tilted die) adds nothing to the sum and is left out of the tallies.
            if (num > 0)
                dicenums[num - 1]++;
        }
        // dicenums has six slots, so dicetexts must not hold more than six entries.
        for (int i = 0; i < dicetexts.Length; i++)
            dicetexts[i].text = "x " + dicenums[i];
        textNum.text = string.Empty + objs.Count;
        textSum.text = string.Empty + score;
    }

    void OnFieldBut()
    {
        AllDiceImpulse();
    }

    void OnPlusBut()
    {
        GameObject instance = Instantiate(prefs[0], new Vector3(0.0f, -5.0f, 0.0f), Quaternion.identity);
        objs.Add(instance);
        OneDiceImpulse(instance);
        Rescale();
    }

    void OnMinusBut()
    {
        // At least one die always stays on the table. The newest die is the one removed.
        if (objs.Count > 1)
        {
            Destroy(objs[objs.Count - 1]);
            objs.RemoveAt(objs.Count - 1);
            Rescale();
        }
    }

    void OnLockBut()
    {
        LockMode(!lockMode);
    }
}
