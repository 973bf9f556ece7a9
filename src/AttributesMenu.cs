/*
 * Holds the player's level, attack, defense, life and energy, each starting at 1, plus unspent
 * points starting at 0. Awake finds the text labels by name. Update rewrites the point and stat
 * labels every frame and, while points remain, shows the stat buttons and pulses an overlay on the
 * hero button. AddAttack, AddLife and AddEnergy each raise a stat, refresh its label, tell
 * PlayerAttack or PlayerHealth to reread stats, then spend a point through RemovePoint. Each
 * label's wording follows the language string stored in PlayerPrefs under SystemLanguage.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttributesMenu : MonoBehaviour {
    private Text txtLevel;
    private Text txtAttack;
    private Text txtLife;
    private Text txtEnergy;
    private Text txtPoint;
    private GameObject buttons;
    private GameObject canvasMenu;
    private int playerLevel;
    private int playerAttack;
    private int playerDefense;
    private int playerLife;
    private int playerEnergy;
    private int availablePoints;
    private int blinkDirection = 1;
    public Sprite heroBtnSprite;
    private GameObject heroButtonBlink;

    private void Awake()
    {
        playerLevel = 1;
        playerAttack = 1;
        playerDefense = 1;
        playerLife = 1;
        playerEnergy = 1;
        availablePoints = 0;

        txtLevel = GameObject.Find("txt_level").GetComponent<Text>();
        txtAttack = GameObject.Find("txt_attack").GetComponent<Text>();
        txtLife = GameObject.Find("txt_life").GetComponent<Text>();
        txtEnergy = GameObject.Find("txt_energy").GetComponent<Text>();
        txtPoint = GameObject.Find("txt_points").GetComponent<Text>();

        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            GameObject.Find("txt_attributes").GetComponent<Text>().text = "Atributos";
            txtLevel.text = "Nível: " + playerLevel.ToString();
        }
        else
        {
            txtLevel.text = "Level: " + playerLevel.ToString();
        }

        buttons = GameObject.Find("Attribute Button");

        // The canvas reference is kept before it is hidden because GameObject.Find does not return
        // inactive objects. Without it, ShowAttributesMenu could not find the canvas later.
        canvasMenu = GameObject.Find("CanvasAttribute");
        canvasMenu.SetActive(false);

        heroButtonBlink = GameObject.Find("HeroButtonBlink");
        // The overlay starts fully transparent, and Update raises its alpha from here.
        Image img = GameObject.Find("HeroButtonBlink").GetComponent<Image>();
        Color c = img.color;
        c.a = 0.0f;
        img.color = c;
    }

    private void Update()
    {
        UpdateStats();
        if (availablePoints > 0)
        {
            // The overlay is activated before the Find below, since Find would miss it while it is
            // inactive.
            heroButtonBlink.SetActive(true);
            Image img = GameObject.Find("HeroButtonBlink").GetComponent<Image>();
            Color c = img.color;
            // Alpha bounces between 0 and 0.3 at half a unit per second. At 60 fps each frame
            // moves it about 0.008, so one rise takes about 0.6 s. Time.deltaTime is scaled, so
            // the pulse stops while the menu holds timeScale at 0.
            if (c.a <= 0.0f)
            {
                blinkDirection = 1;
            }
            else if (c.a >= 0.3f)
            {
                blinkDirection = -1;
            }
            c.a = c.a + (Time.deltaTime / 2 * blinkDirection);
            img.color = c;

            buttons.SetActive(true);
        }
        else
        {
            heroButtonBlink.SetActive(false);
            buttons.SetActive(false);
        }
    }

    private void UpdateStats()
    {

        // Level is not redrawn here; only Awake and AddLevel write its label.
        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            txtPoint.text = "Pontos disponíveis: " + availablePoints;
            txtAttack.text = "Ataque: " + playerAttack;
            txtLife.text = "Vida: " + playerLife;
            txtEnergy.text = "Energia: " + playerEnergy;
        }
        else
        {
            txtPoint.text = "Available Points: " + availablePoints;
            txtAttack.text = "Attack: " + playerAttack;
            txtLife.text = "Life: " + playerLife;
            txtEnergy.text = "Energy: " + playerEnergy;
        }

    }

    public int GetLevel()
    {
        return playerLevel;
    }

    /// <summary>
    /// Only the level and its label change here; points come from separate AddPoint calls.
    /// </summary>
    public void AddLevel()
    {
        playerLevel++;
        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            txtLevel.text = "Nível: " + playerLevel.ToString();
        }
        else
        {
            txtLevel.text = "Level: " + playerLevel.ToString();
        }
    }

    public void AddPoint()
    {
        availablePoints++;

        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            txtPoint.text = "Pontos disponíveis: " + availablePoints;
        }
        else
        {
            txtPoint.text = "Available Points: " + availablePoints;
        }
    }

    private void RemovePoint()
    {
        // The guard keeps the count from dropping below zero.
        if (availablePoints > 0)
        {
            availablePoints--;
            if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
            {
                txtPoint.text = "Pontos disponíveis: " + availablePoints;
            }
            else
            {
                txtPoint.text = "Available Points: " + availablePoints;
            }
            // When the last point is spent, the hero button's image is set to heroBtnSprite.
            if (availablePoints == 0)
            {
                GameObject.Find("HeroButton").GetComponent<Image>().sprite = heroBtnSprite;
            }
        }
    }

    public void AddAttack()
    {
        GameObject.Find("SoundClickController").GetComponent<AudioSource>().Play();
        playerAttack++;
        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            txtAttack.text = "Ataque: " + playerAttack;
        }
        else
        {
            txtAttack.text = "Attack: " + playerAttack;
        }
        // PlayerAttack is told after playerAttack has been incremented, and the point is spent
        // last.
        FindObjectOfType<PlayerAttack>().UpdateAttackStats();
        RemovePoint();
    }

    public int GetAttack()
    {
        return playerAttack;
    }

    public int GetDefense()
    {
        return playerDefense;
    }

    public void AddLife()
    {
        GameObject.Find("SoundClickController").GetComponent<AudioSource>().Play();
        playerLife++;
        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            txtLife.text = "Vida: " + playerLife;
        }
        else
        {
            txtLife.text = "Life: " + playerLife;
        }

        // Same order as AddAttack: raise the stat, relabel it, notify PlayerHealth, then spend a
        // point.
        FindObjectOfType<PlayerHealth>().ChangeLifeStats();
        RemovePoint();
    }

    public int GetLife()
    {
        return playerLife;
    }

    public void AddEnergy()
    {
        GameObject.Find("SoundClickController").GetComponent<AudioSource>().Play();
        playerEnergy++;
        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            txtEnergy.text = "Energia: " + playerEnergy;
        }
        else
        {
            txtEnergy.text = "Energy: " + playerEnergy;
        }

        // Energy changes are reported to PlayerAttack, not to a separate energy script.
        FindObjectOfType<PlayerAttack>().UpdateEnergyStats();
        RemovePoint();
    }

    public int GetEnergy()
    {
        return playerEnergy;
    }

    public void ShowAttributesMenu()
    {
        GameObject.Find("SoundClickController").GetComponent<AudioSource>().Play();
        // Each call flips the canvas, and timeScale follows: 0 while the menu is open to freeze
        // scaled time, and 1 when it is closed.
        canvasMenu.SetActive(!canvasMenu.activeSelf);

        if (canvasMenu.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
