using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The level's menu side, on the object tagged "gamemnu": run timer, result popups, zoom buttons and
/// restart.
/// </summary>
public class SceneConrtollerNew : MonoBehaviour
{
	public Text timerText;

	public GameObject fellPopup;

	public GameObject clearPopup;

	public Button zoomOutBtn;

	public Button zoomInBtn;

	private float playTime;

	private bool isTimerRunning;

	private void Update()
	{
		// The timer counts only between startTimer and stopTimer, shown in seconds with two decimals.
		if (isTimerRunning)
		{
			playTime += Time.deltaTime;
			timerText.text = playTime.ToString("F2");
		}
	}

	public void startTimer()
	{
		isTimerRunning = true;
	}

	public void stopTimer()
	{
		isTimerRunning = false;
	}

	/// <summary>
	/// Ends the run on the GameController and shows the fall popup or the cleared popup.
	/// </summary>
	public void showGameOver(bool isFell)
	{
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().setGameOver();
		if (isFell)
		{
			fellPopup.SetActive(true);
		}
		else
		{
			clearPopup.SetActive(true);
		}
	}

	public void zoomOutButtonShowHide(bool isShow)
	{
		((Component)zoomOutBtn).gameObject.SetActive(isShow);
	}

	public void zoomInButtonShowHide(bool isShow)
	{
		((Component)zoomInBtn).gameObject.SetActive(isShow);
	}

	/// <summary>
	/// Once the run has begun there is no preview, so both zoom buttons go.
	/// </summary>
	public void gameStartState()
	{
		zoomOutButtonShowHide(isShow: false);
		zoomInButtonShowHide(isShow: false);
	}

	public void repeat()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void UpdateHighestLevel()
	{
		int buildIndex = SceneManager.GetActiveScene().buildIndex;
		if (buildIndex > PlayerPrefs.GetInt("highestLevel"))
		{
			PlayerPrefs.SetInt("highestLevel", buildIndex);
		}
	}
}
