/*
 * Indexes of items in PoolManager's LstItem and LstGItem lists.
 */
public enum ItemType
{
    /// <summary>
    /// The reward item a boss drops when it dies in boss mode.
    /// </summary>
    BossPass = 7
}
