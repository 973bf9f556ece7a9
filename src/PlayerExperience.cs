/*
 * Tracks experience toward the next level and levels the player up. GainExperience adds experience
 * and calls LevelUp once the threshold is reached. LevelUp grants an attribute point and a level
 * through AttributesMenu, carries the surplus over, doubles the threshold and recurses while
 * enough experience remains. The first level-up also shows a hint dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerExperience : MonoBehaviour
{
    private const int BASE_EXP = 1000;
    public StatusBar experienceBar;
    public Sprite heroBtnSprite;
    public AudioClip levelUpSound;
    
    private int level;
    private float experience;
    private int experienceToNextLevel;
    private Text levelText;
    private GameObject heroButton;
    private bool showText;

    // Use this for initialization
    void Start()
    {
        level = FindObjectOfType<AttributesMenu>().GetLevel();
        experience = 0;
        experienceToNextLevel = BASE_EXP;
        experienceBar.SetMaxValue(experienceToNextLevel);
        experienceBar.SetValue(experience);
        // Takes the second Text under the bar's parent as the level label, so the child order
        // matters.
        levelText = experienceBar.transform.parent.GetComponentsInChildren<Text>()[1];
        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            levelText.text = "Nível " + level;
        }else
        {
            levelText.text = "Level " + level;
        }
        heroButton = GameObject.Find("HeroButton");
        showText = true;
    }

    private void LevelUp()
    {
        heroButton.GetComponent<Image>().sprite = heroBtnSprite;
        GetComponent<AudioSource>().PlayOneShot(levelUpSound);
        if (showText)
        {
            showText = false;
            if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
            {
                FindObjectOfType<IntroText>().CallCoroutineDialog(new string[] {"Você está ficando mais forte.", "Toque no botão do herói para melhorar suas habilidades."});
            }else
            {
                FindObjectOfType<IntroText>().CallCoroutineDialog(new string[] {"You are getting stronger.", "Touch the hero button to improve your skills."});
            }
        }
        FindObjectOfType<AttributesMenu>().AddPoint();
        // Surplus carries over: 2500 experience at threshold 1000 leaves 1500, and the threshold
        // becomes 2000.
        float exp = experience - experienceToNextLevel;
        level++;
        FindObjectOfType<AttributesMenu>().AddLevel();
        experience = exp;
        experienceToNextLevel *= 2;
        experienceBar.SetMaxValue(experienceToNextLevel);
        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            levelText.text = "Nível " + level;
        }
        else
        {
            levelText.text = "Level " + level;
        }
        // Handles large gains: 3500 at 1000 leaves 2500 at 2000, then 500 at 4000, which is two
        // levels.
        if (experience >= experienceToNextLevel)
        {
            LevelUp();
        }
    }

    public void GainExperience(float amount)
    {
        experience += amount;
        if (experience >= experienceToNextLevel)
        {
            LevelUp();
        }
        // The bar shows the remainder left after any level-ups.
        experienceBar.SetValue(experience);
    }

}
