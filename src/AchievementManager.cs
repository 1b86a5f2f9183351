/*
 * Keeps earned achievement numbers in two static lists and mirrors both in PlayerPrefs as
 * 'A'-terminated strings. One list holds ids already sent to the OpenFeint Android helper, and the
 * other holds ids queued while no user was logged in. LoadAchievements must run first: it creates
 * the lists and fills them through GetAchievements, and if a user is logged in it merges the queue
 * and resubmits. AddNewAchievement then places each new id in one list and rewrites both strings
 * through SetAchievements.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementManager {

    #region Achievement Saving and Deletion

    private const string playerPrefKey = "Achievement";
    private const string playerPrefNotLoggedKey = "NotLoggedAchievement";

    private const char IDSplitter = 'A';

    /// <summary>
    /// GetAchievements, SetAchievements and AddNewAchievement all rely on LoadAchievements having
    /// created both lists.
    /// </summary>
    private static List<int> AchievementIds = null;
    private static List<int> AchievementIdsNotLogged;

    /// <summary>
    /// Static, so the load runs once per app run however often LoadAchievements is called.
    /// </summary>
    private static bool wasAchievementsGrabbed = false;

    //using 'A' as a split character


    //on Start
    //Grab Achievements if not already
    public static void LoadAchievements() {
        if (!wasAchievementsGrabbed) {
            AchievementIds = new List<int>();
            AchievementIdsNotLogged = new List<int>();
            GetAchievements();
            // Queued ids move over only if a user is logged in at load time; otherwise they stay
            // in the queue list.
            if (OpenFeintAndroidHelper.getInstance().isUserLoggedIn()) {
                SyncNotLoggedInAchievements();
            }
            wasAchievementsGrabbed = true;
        }
    }

    public static void GetAchievements() {

        //see if key is in PlayerPrefs
        if (!PlayerPrefs.HasKey(playerPrefKey)) {
            // A missing main key means nothing was saved yet, so both keys are seeded empty and
            // the lists stay empty.
            PlayerPrefs.SetString(playerPrefKey, string.Empty);
            PlayerPrefs.SetString(playerPrefNotLoggedKey, string.Empty);
            return;
        }

        //else lookup key
        if (PlayerPrefs.GetString(playerPrefKey) != string.Empty) {

            string[] tempIds = PlayerPrefs.GetString(playerPrefKey).Split(IDSplitter);

            // Stops one short because every id carries a trailing 'A': "3A7A" splits into "3", "7"
            // and an empty last entry, so only 3 and 7 are parsed.
            for (int i = 0; i < tempIds.Length - 1; ++i) {
                AchievementIds.Add(int.Parse(tempIds[i]));
            }

            DisplayAllAchievements();
        }

        // Unity's GetString returns an empty string for a missing key, so an absent queue key also
        // returns here.
        if (PlayerPrefs.GetString(playerPrefNotLoggedKey) == string.Empty)
            return;

        string[] tempNotLoggedIds = PlayerPrefs.GetString(playerPrefNotLoggedKey).Split(IDSplitter);

        for (int i = 0; i < tempNotLoggedIds.Length - 1; ++i) {
            AchievementIdsNotLogged.Add(int.Parse(tempNotLoggedIds[i]));
        }
    }
    public static void SetAchievements() {

        //see if key is in PlayerPrefs
        if (!PlayerPrefs.HasKey(playerPrefKey)) {
            PlayerPrefs.SetString(playerPrefKey, string.Empty);
            PlayerPrefs.SetString(playerPrefNotLoggedKey, string.Empty);
        }

        string achievementList = string.Empty;

        // Each id is followed by its separator, so [3, 7] saves as "3A7A", the form
        // GetAchievements parses; an empty list saves an empty string.
        if (AchievementIds.Count != 0) {
            foreach (var achievementID in AchievementIds) {
                achievementList += (achievementID.ToString() + IDSplitter);
            }
        }
        //add or set playerPref

        PlayerPrefs.SetString(playerPrefKey, achievementList);


        achievementList = string.Empty;

        if (AchievementIdsNotLogged.Count != 0) {
            foreach (var achievementID in AchievementIdsNotLogged) {
                achievementList += (achievementID.ToString() + IDSplitter);
            }
        }
        //add or set playerPref

        PlayerPrefs.SetString(playerPrefNotLoggedKey, achievementList);
    }


    //check if it already there, and if not, add it to playerpref
    //if logged in, send to openfeint
    public static void AddNewAchievement(Achievements newAchievement) {

        // An id already in either list is ignored, so nothing is stored or submitted twice.
        if (AchievementIds.Count != 0) {
            foreach (var achievement in AchievementIds) {
                if (achievement == (int)newAchievement)
                    return;
            }
        }

        if (AchievementIdsNotLogged.Count != 0) {
            foreach (var achievement in AchievementIdsNotLogged) {
                if (achievement == (int)newAchievement)
                    return;
            }
        }

        // A logged-in user's id is recorded as sent and submitted now; otherwise it waits for
        // SyncNotLoggedInAchievements.
        if (OpenFeintAndroidHelper.getInstance().isUserLoggedIn()) {
            AchievementIds.Add((int)newAchievement);
            OpenFeintAndroidHelper.getInstance().submitAchievement((int)newAchievement);
        } else {
            AchievementIdsNotLogged.Add((int)newAchievement);
        }

        SetAchievements();
    }

    /// <summary>
    /// Appends the queue to the sent list, empties the queue and saves, then submits every id in
    /// the sent list, including ones sent earlier.
    /// </summary>
    static void SyncNotLoggedInAchievements() {
        for (int i = 0; i < AchievementIdsNotLogged.Count; ++i) {
            AchievementIds.Add(AchievementIdsNotLogged[i]);
        }
        AchievementIdsNotLogged = new List<int>();
        SetAchievements();
        for (int i = 0; i < AchievementIds.Count; ++i) {
            OpenFeintAndroidHelper.getInstance().submitAchievement(AchievementIds[i]);
        }
    }


    /// <summary>
    /// Clears only the stored strings; the in-memory lists keep their ids and the next
    /// SetAchievements writes them back.
    /// </summary>
    public static void DeleteAchievements() {
        if (PlayerPrefs.HasKey(playerPrefKey)) {
            PlayerPrefs.DeleteKey(playerPrefKey);
        }

        if (PlayerPrefs.HasKey(playerPrefNotLoggedKey)) {
            PlayerPrefs.DeleteKey(playerPrefNotLoggedKey);
        }
    }
    #endregion



    public static void DisplayAllAchievements() {

        if (AchievementIds.Count != 0) {
            foreach (var achievment in AchievementIds) {
                Debug.Log("Have Achievement " + achievment);
            }
        }
    }



}
