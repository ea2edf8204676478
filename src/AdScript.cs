/*
 * Calls RequestInterstitialAds once in Start; GameManager locates this component with
 * FindObjectOfType and keeps the reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using System;

public class AdScript : MonoBehaviour
{
    bool hasShownAdOneTime = false;
    void Start()
    {
        RequestInterstitialAds();
    }

    void Update()
    {
        
    }

    void RequestInterstitialAds()
    {
        
    }

    void Interstitial_OnAdClosed(object sender, EventArgs e)
    {
        

    }
}
