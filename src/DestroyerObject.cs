using UnityEngine;


public class DestroyerObject : ItemAbstractObject {

    public void destroyEnemy()
    {
        // A hidden or beaten enemy is skipped, so enemyDown is not called on it.
        if( GameData.currentEnemyCharacterWrapper.status != EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR
            && GameData.currentEnemyCharacterWrapper.status != EnemyCharacterWrapper.ENEMYSTATUS_DOWN
            )
        {
            GameData.currentEnemyCharacterWrapper.enemyDown();
        }
    }


}
