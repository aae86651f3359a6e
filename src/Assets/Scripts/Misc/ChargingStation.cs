using UnityEngine;

public class ChargingStation : MonoBehaviour
{
    private int energy;// Stores the amount of energy left

    private int chargeDelay; // Amount of time between calls for charging
    private int lastCharge; // Amount of time since last call of charging

    // Start is called before the first frame update
    void Start()
    {
        energy = 100;
        chargeDelay = 5;
        // Starting at chargeDelay lets the first call be served at once.
        lastCharge = chargeDelay;
    }

    // Update is called once per frame
    void Update()
    {
        lastCharge++;
    }

    // Used when the object nearby wants to take some energy
    // Takes in the amount wanted and returns the amount the station is capable of giving
    // This is so if the station is running out of energy, it gives only what it has
    // If not the station gives the amount to keep the charge delay up
    public int charge(int amount)
    {
        // Counts frames: after a served call, the next is served on the fifth Update. A refused
        // call leaves the count running.
        if (lastCharge >= chargeDelay)
        {
            lastCharge = 0;
            int charge = amount;
            if (amount > energy)
            {
                charge = energy;
            }

            energy -= charge;
            print("charge: " + charge);
            return charge;
        }
        else
        {
            return 0;
        }
    }
    
}
