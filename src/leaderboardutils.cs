/*
 * Declares an empty component with no fields or methods.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class leaderboardutils : MonoBehaviour
{
}
