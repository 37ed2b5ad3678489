// Plain stand-in for the helicopter controller of another package: the game only asks whether a vehicle has one.
using UnityEngine;

public class ChopperController : MonoBehaviour { }
