/*
 * Runs the main menu panel. Start registers the singleton and shows the view, and the music button
 * flips the stored MusicEnable flag and swaps the on and off icons to match. The shop and start
 * buttons hand off to ShopUI and GameManager.
 */
using UnityEngine;

public class MainUI : MonoBehaviour
{
    public static MainUI instance;
    private GameObject view;
    public GameObject MusicOpen;
    public GameObject MusicClose;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        view = transform.Find("view").gameObject;
		Show();
    }

	public void Show(){
		view.SetActive(true);
		SetMusicEnable();

	}
	public void Hide(){
		view.SetActive(false);
		
	}
	
    
    /// <summary>
    /// Exactly one of the two icons is active.
    /// </summary>
    void SetMusicEnable(){
		bool musicEnable = LocalDataManager.instance.MusicEnable;
		
		MusicOpen.SetActive(musicEnable);
		MusicClose.SetActive(!musicEnable);
		
	}

	public void onClickMusicBtn()
    {
		bool musicEnable = LocalDataManager.instance.MusicEnable;
		LocalDataManager.instance.MusicEnable = !musicEnable;

		SetMusicEnable();

    }

	public void OnClickShopBtn(){
		ShopUI.instance.Show();
	}

    public void OnClickStartGame()
    {
		Debug.Log("点击开始游戏");
        GameManager.instance.StartGame();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
