/*
 * Power-up kinds numbered from zero, and a struct pairing one kind with two purchase counters.
 */
using UnityEngine;

public enum PowerUpTypes
{
    MegaCoin = 0,
    CoinMagnet,
    Invisibility,
    TurboRun,
    CoinsValue,
    Ressurection,

}

public struct PowerUpsData
{
    public PowerUpTypes type;
    public int purchaseAmout;
    public int purchaseCount;
}
