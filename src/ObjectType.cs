/*
 * Indexes of enemy bullets in PoolManager's LstBullE and LstGBullE lists.
 */
public enum ObjectType
{
    BulletE13 = 12,
    BulletE15 = 13
}
