/*
 * Lazily created singleton that mirrors settings and progress in PlayerPrefs. The constructor
 * loads every value, replacing the field initializers with stored values or the same defaults.
 * Each property setter updates its field, then writes all nine keys and flushes them with
 * PlayerPrefs.Save. Reset wipes PlayerPrefs and reloads defaults.
 */
using UnityEngine;

public class Preferences
{
	private static Preferences _instance;
	private int _score;
	private int _levelUnlock = 1;
	private int _level = 1;
	private int _rateUs;
    private float _engine = 60f;
    private float _steering = 20f;
    private float _brake = 40f;
    private float _fuel = 90f;
    private int _control = 1;

	private Preferences ()
	{
		Load ();
	}

	#region Getters Setters

	public static Preferences Instance {
		get {
			// Created on first access rather than at startup, so the first read of any property
			// triggers the load.
			if (_instance == null) {
				_instance = new Preferences ();
			}

			return _instance;
		}
	}

	#endregion

	private void Load ()
	{
		_level = PlayerPrefs.GetInt ("level", 1);
		_levelUnlock = PlayerPrefs.GetInt ("levelUnlock", 1);
		// Score and rateUs have no default given, so they start at 0.
		_score = PlayerPrefs.GetInt ("score");
		_rateUs = PlayerPrefs.GetInt ("rateUs");
        _engine = PlayerPrefs.GetFloat("engine", 60f);
        _steering = PlayerPrefs.GetFloat("steering", 20f);
        _brake = PlayerPrefs.GetFloat("brake", 40f);
        _fuel = PlayerPrefs.GetFloat("fuel", 90f);
        _control = PlayerPrefs.GetInt("control", 1);
    }

	/// <summary>
	/// Writes every key on each call, so setting three properties in a row saves three times.
	/// </summary>
	private void Save ()
	{
		PlayerPrefs.SetInt ("level", _level);
		PlayerPrefs.SetInt ("levelUnlock", _levelUnlock);
		PlayerPrefs.SetInt ("score", _score);
		PlayerPrefs.SetInt ("rateUs", _rateUs);
        PlayerPrefs.SetFloat("engine", _engine);
        PlayerPrefs.SetFloat("steering", _steering);
        PlayerPrefs.SetFloat("brake", _brake);
        PlayerPrefs.SetFloat("fuel", _fuel);
        PlayerPrefs.SetInt("control", _control);
        PlayerPrefs.Save ();
	}

	public void Reset ()
	{
		// DeleteAll removes every key the app stores, not just these nine; for example, it also
		// removes level_loaded_index written by CanvasMenu.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
		// Loading after the wipe resets fields to defaults: level 1, unlock 1, engine 60, steering
		// 20, brake 40, fuel 90, control 1.
		Load ();
	}

	#region Member Properties

	public int LevelUnlock {
		get {
			return _levelUnlock;
		}
		set {
			_levelUnlock = value;
			Save ();
		}
	}

	public int Level {
		get {
			return _level;
		}
		set {
			_level = value;
			Save ();
		}
	}

	public int Score {
		get {
			return _score;
		}
		set {
			_score = value;
			Save ();
		}
	}

	public int RateUs {
		get {
			return _rateUs;
		}
		set {
			_rateUs = value;
			Save ();
		}
	}

    public float Engine
    {
        get
        {
            return _engine;
        }
        set
        {
            _engine = value;
            Save();
        }
    }

    public float Steering
    {
        get
        {
            return _steering;
        }
        set
        {
            _steering = value;
            Save();
        }
    }

    public float Brake
    {
        get
        {
            return _brake;
        }
        set
        {
            _brake = value;
            Save();
        }
    }

    public float Fuel
    {
        get
        {
            return _fuel;
        }
        set
        {
            _fuel = value;
            Save();
        }
    }

    public int Control
    {
        get
        {
            return _control;
        }
        set
        {
            _control = value;
            Save();
        }
    }
    #endregion
}
