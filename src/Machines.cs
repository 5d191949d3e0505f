/*
 * Holds the machine data array, which payout screens index by the player's selected machine.
 */
using UnityEngine;

public class Machines : MonoBehaviour
{
    public SlotMachineData[] MachinesData;
}
