/// <summary>
/// A crown: hidden on the player's contact and shown again on Health.OnDie, as a coin is, but
/// counted as a crown.
/// </summary>
public class CrownTrigger : CoinTrigger {

    protected override void take(){
        SpawnManager.Ins.plusCrown();
    }
}
