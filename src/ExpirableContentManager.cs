/*
 * Tracks timed bonuses measured in wall-clock time: one window with no woodenfish consumption and
 * one continuous-use window per powerup. Expiration moments are stored as strings through
 * PlayerPreservation. The Update methods parse them, cap any remaining time at 30 minutes, clear
 * expired entries and cache the result. The remaining-seconds getters compare the cached moments
 * with DateTime.Now, so a newly saved time is seen only after an Update method runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;

public static class ExpirableContentManager
{
    /// <summary>
    /// Only CoinMagnet and CoinMultiplier are seeded; other powerup types are treated as never
    /// active. DateTime.MinValue stands for no active window.
    /// </summary>
    public static Dictionary<PowerupType, System.DateTime> _continuousPowerupUseExpirationTime;

    static ExpirableContentManager()
    {
        _continuousPowerupUseExpirationTime = new Dictionary<PowerupType, DateTime>();
        _continuousPowerupUseExpirationTime.Add(PowerupType.CoinMagnet, DateTime.MinValue);
        _continuousPowerupUseExpirationTime.Add(PowerupType.CoinMultiplier, DateTime.MinValue);
    } 

    public static DateTime NoWoodenfishConsumptionExpirationTime { get; private set; }

    public static int NoWoodenfishConsumptionRemainingSeconds
    {
        get
        {
            if (System.DateTime.Now.CompareTo(NoWoodenfishConsumptionExpirationTime) < 0)
            {
                // The cast truncates toward zero, so 90.7 seconds left reports 90.
                return (int) (NoWoodenfishConsumptionExpirationTime - System.DateTime.Now).TotalSeconds;
            }

            return 0;
        }
    }

    public static void UpdateNoWoodenfishConsumptionExpirationTime()
    {
        string savedExpirationTime = PlayerPreservation.GetNoWoodenfishConsumptionExpirationTime();
        if (!string.IsNullOrEmpty(savedExpirationTime))
        {
            // Parses with the current culture, matching the ToString used when saving here; text
            // that cannot be parsed throws FormatException, which is not caught.
            DateTime expirationTime = DateTime.Parse(savedExpirationTime);
            if (DateTime.Now.CompareTo(expirationTime) < 0)
            {
                // Caps the remaining time: a saved expiry 45 minutes ahead is rewritten as now
                // plus 30 minutes and saved.
                if ((expirationTime - DateTime.Now).TotalMinutes > 30)
                {
                    expirationTime = DateTime.Now.AddMinutes(30);
                    PlayerPreservation.SetNoWoodenfishConsumptionExpirationTime(expirationTime.ToString());
                }

                NoWoodenfishConsumptionExpirationTime = expirationTime; 
            }
            else
            {
                // An expired value is cleared in storage, so later calls take the empty-string
                // path.
                PlayerPreservation.SetNoWoodenfishConsumptionExpirationTime(string.Empty);
                NoWoodenfishConsumptionExpirationTime = DateTime.MinValue;
            }
        }
        else
        {
            NoWoodenfishConsumptionExpirationTime = DateTime.MinValue;
        }
    }

    public static DateTime GetContinuousPowerupUseExpirationTime(PowerupType type)
    {
        if (_continuousPowerupUseExpirationTime.ContainsKey(type))
        {
            return _continuousPowerupUseExpirationTime[type]; 
        }
        return DateTime.MinValue;
    }

    public static int GetContinuousPowerupUseRemainingSeconds(PowerupType type)
    {
        if (_continuousPowerupUseExpirationTime.ContainsKey(type))
        {
            // Unknown types and windows already past both give 0.
            if (System.DateTime.Now.CompareTo(_continuousPowerupUseExpirationTime[type]) < 0)
            {
                return (int) (_continuousPowerupUseExpirationTime[type] - System.DateTime.Now).TotalSeconds;
            }
        }

        return 0;
    }

    public static void UpdateContinuousPowerupUseExpirationTime(PowerupType type)
    {
        // Types not seeded in the constructor are ignored: nothing is read, written or cached.
        if (_continuousPowerupUseExpirationTime.ContainsKey(type))
        {
            string savedExpirationTime = PlayerPreservation.GetContinuousPowerupExpirationTime(type);
            if (!string.IsNullOrEmpty(savedExpirationTime))
            {
                DateTime expirationTime = DateTime.Parse(savedExpirationTime);
                if (DateTime.Now.CompareTo(expirationTime) < 0)
                {
                    if ((expirationTime - DateTime.Now).TotalMinutes > 30)
                    {
                        expirationTime = DateTime.Now.AddMinutes(30);
                        PlayerPreservation.SetContinuousPowerupExpirationTime(type, expirationTime.ToString());
                    }
                    _continuousPowerupUseExpirationTime[type] = expirationTime;
                }
                else
                {
                    PlayerPreservation.SetContinuousPowerupExpirationTime(type, string.Empty);
                    _continuousPowerupUseExpirationTime[type] = DateTime.MinValue;
                }
            }
            else
            {
                _continuousPowerupUseExpirationTime[type] = DateTime.MinValue;
            }
        }
    }

    public static void UpdateAllTime()
    {
        UpdateNoWoodenfishConsumptionExpirationTime();

        // The keys are copied first because each update assigns through the indexer, which would
        // invalidate an enumerator over the live Keys collection.
        List<PowerupType> types = new List<PowerupType>(_continuousPowerupUseExpirationTime.Keys); 
        foreach (PowerupType type in types)
        {
            UpdateContinuousPowerupUseExpirationTime(type);
        }
    }
}
