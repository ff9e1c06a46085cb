/*
 * Sets up a level-select button. It hides the button when its level index has no scene and stacks
 * every button except PlayButton vertically by index. Each frame it enables the button and its
 * heart from the saved progress in Game.current.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

    public int levelIndex;
    private UnityEngine.UI.Button button;
    private Transform heart;
    void Start()
    {
        button = GetComponent<UnityEngine.UI.Button>();
        heart = transform.FindChild("heart");
        if(Application.levelCount <= levelIndex)
            gameObject.SetActive(false);
        if(gameObject.name != "PlayButton")
        {
            RectTransform t = GetComponent<RectTransform>();
            // Higher indices sit lower. Example: with 5 scenes, index 1 gets y = (5-1-1)*35+3 =
            // 108 and index 4 gets 3.
            t.anchoredPosition = new Vector2(t.anchoredPosition.x, (Application.levelCount -1 - levelIndex)*35 + 3);
        }
    }

    void Update()
    {
        if(Game.current != null)
        {
            // levelIndex is 1-based against the save arrays, and any index past the length of
            // levelsWon stays disabled.
            if(levelIndex <= Game.current.levelsWon.Length)
            {
                if(!Game.current.levelsUnlocked[levelIndex-1])
                    button.interactable = false;
                else
                    button.interactable = true;

                if(heart != null)
                {
                    if(Game.current.levelsHearted[levelIndex-1])
                    {
                        heart.gameObject.SetActive(true);
                    }
                    else
                       heart.gameObject.SetActive(false);
                }
            }
            else
                button.interactable = false;
        }
    }
}
