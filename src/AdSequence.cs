/*
 * Serializable settings for an ad sequence: the networks in order, a fail-over network, a
 * skip-first option and a counter. Reading IsFirst returns true once, then false.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using UnityEngine.UI;
using GoogleMobileAds.Api;

[Serializable]
public class AdSequence
{
	int count=0;

    public AdNetwork[] adSequence;
    [Tooltip("Ad Network to use in case admob, charboost, heyzap or ad colony ads cannot be shown.")]
	public AdNetwork failOver;

    public bool skipFirst = true;
	bool isFirst=true;
	public bool IsFirst{
		get{
			bool returnIsFirst=isFirst;
			isFirst=false;
			return returnIsFirst;
		}
	}

	public int Count {
		get {
			return count;
		}
		set {
			count = value;
		}
	}
}
