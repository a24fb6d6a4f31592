using UnityEngine;


public class DestroyerObject : ItemAbstractObject {

    public void destroyEnemy()
    {
        // Statuses 2 and 3 are skipped, so enemyDown is not called on them.
        if( GameData.currentEnemyCharacterWrapper.status != 2
            && GameData.currentEnemyCharacterWrapper.status != 3
            )
        {
            GameData.currentEnemyCharacterWrapper.enemyDown();
        }
    }


}
