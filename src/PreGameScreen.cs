/*
 * The panel the level map opens before a level: LoadAchievedScore shows the tapped level's
 * number, its score and its best time (from its save record, "--" while none is loaded).
 */
using UnityEngine;
using TMPro;

public class PreGameScreen : MonoBehaviour
{
	public TextMeshProUGUI LevelText;
	public TextMeshProUGUI ScoreText;
	public TextMeshProUGUI TimeText;

	public void LoadAchievedScore(LevelButton _button){
		LevelData_Save save = _button.levelData_Save;
		LevelText.text = (_button.levelData.Level + 1).ToString();
		ScoreText.text = _button.GetScore().ToString();
		TimeText.text = save != null && save.LevelTime > 0 ? string.Format("{0:#00}:{1:00}.{2:000}", Mathf.Floor(save.LevelTime / 60), Mathf.Floor(save.LevelTime) % 60, Mathf.Floor(save.LevelTime * 1000 % 1000)) : "--";
	}
}
