using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class GameOverStats : MonoBehaviour
{

    //UI
    public Text[] roundText;
    public Image[] correctShape;
    public Image[] selectedShape;

    //  methods for Game over screen to display stats

    public void SetRoundStats(int livesLost, int round, Sprite correctShape, Sprite selectedShape)
    {
        // livesLost is used as the row index; only 0 to roundText.Length - 1 are written, so a
        // larger value is ignored. A negative value would throw.
        if (livesLost <= roundText.Length - 1)
        {
            roundText[livesLost].text = round.ToString();
            // this. is needed because the parameters shadow the image arrays.
            this.correctShape[livesLost].sprite = correctShape;
            this.selectedShape[livesLost].sprite = selectedShape;
        }
    }
    
}
