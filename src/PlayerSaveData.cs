/*
 * Builds a new save state. The field initializers create default assets, a time record and empty
 * item maps, then the constructor adds the first cannon type and first ball type from ItemFactory
 * and selects them.
 */
using System.Collections.Generic;

public class PlayerSaveData
{
    public string CurrentPlayerCannon;
    public string CurrentPlayerBall;
    public PlayerAssets PlayerAssets = new PlayerAssets();
    public PlayerTimeRecord PlayerTimeRecord = new PlayerTimeRecord();
    public Dictionary<string, ItemBase> PlayerCannons = new Dictionary<string, ItemBase>();
    public Dictionary<string, ItemBase> PlayerBalls = new Dictionary<string, ItemBase>();

    public PlayerSaveData()
    {
        // If ItemFactory returns an empty list, indexing [0] throws.
        var cannon = ItemFactory.GetTotalCannonTypes()[0];
        var ball = ItemFactory.GetTotalBallTypes()[0];
        PlayerCannons.Add(cannon._ID, cannon);
        PlayerBalls.Add(ball._ID, ball);
        CurrentPlayerCannon = cannon._ID;
        CurrentPlayerBall = ball._ID;
    }
}
