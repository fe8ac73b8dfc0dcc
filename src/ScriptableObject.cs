/*
 * Defines three asset types for shared data: a single flag, the player's health, maximum health,
 * fantasy amount and coins, and a position with a direction string.
 */
using UnityEngine;

[CreateAssetMenu]
public class OneBool : ScriptableObject
{
    public bool IsBool;
}

[CreateAssetMenu]
public class PlayerStats : ScriptableObject
{
    public int playerHp;
    public int maxPlayerHp;
    public float fantasyCount;
    public int playerCoins;
}

[CreateAssetMenu]
public class VectorValue : ScriptableObject
{
    public Vector3 initialValue;
    public string direction;
}
