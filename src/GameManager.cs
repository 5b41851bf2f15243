using UnityEngine;

/// <summary>
/// Runs a level of GamePlay1: points the arrow at the trailer, hands control from the excavator to
/// the truck, rewards fuel and completes the level.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public DirectionalArrow arrow;
    public Transform sandReceiver;
    public CharControls excavator;
    public CharControls truck;
    public GameObject levelCompletePanel;

    void Awake()
    {
        Instance = this;
    }

    public void HasPickedUpSand()
    {
        arrow.target = sandReceiver;
    }

    public void ActivateTruck()
    {
        excavator.enabled = false;
        truck.enabled = true;
    }

    public void RewardFuelFromVideoAd()
    {
        Preferences.Instance.Fuel = 100;
    }

    /// <summary>
    /// Received through SendMessage from SandTruck and TruckUnloader.
    /// </summary>
    void LevelComplete()
    {
        levelCompletePanel.SetActive(true);
        if (Preferences.Instance.LevelUnlock < Preferences.Instance.Level + 1)
        {
            Preferences.Instance.LevelUnlock = Preferences.Instance.Level + 1;
        }
        Loading_Manager.Instance.Load_Level(1, 3f, false);
    }
}
