/*
 * Carries a single cleared flag into another scene through the SceneDataTransfer base.
 */
using UnityEngine;

namespace App.Data {
    public class ClearDataTransfer : SceneDataTransfer<ClearDataTransfer> {

    public bool cleared;
    }

}
