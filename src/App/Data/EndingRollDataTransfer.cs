/*
 * Carries a game state, a last choice result string and a score into another scene through the
 * SceneDataTransfer base.
 */
using UnityEngine;
using App.Model;

namespace App.Data {
    public class EndingRollDataTransfer : SceneDataTransfer<EndingRollDataTransfer> {

    public GameState gameState;
    public string lastChoiceResultString;
    public int score;
}

}
