/*
 * Builds a horizontal strip of machine cards from the Machines data and handles choosing or
 * unlocking a machine from the main menu. Start fills the strip once. Each card gets its list
 * position as ID and a reference back to this controller, and OnMachineClicked uses that ID to
 * index both the data array and the card list, so the two must stay in the same order. Update
 * switches between touch and directional input through GlobalVars.LastInputTouch. While
 * directional input is active, the scroll view eases toward the ScrollTarget set by MachineScroll.
 * On Fire TV builds, cards are also linked for left and right navigation as they are created.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseMachineController : MonoBehaviour
{
    public GameObject                   MachinePrefab;
    public GameObject                   ScrollViewContent;
    public MenuController               MenuSystem;
    List<GameObject>                    MachinePrefabs;
    public SlotMachineController        SlotMachineSystem;
    public Machines                     MachinesObject;
    public Button                       SettingsButton;
    public Button                       MoreGamesButton;
    public Button                       StoreButton;
    public Button                       GameOnButton;
    public ScrollRect                   ScrollView;
    public GameObject                   MachinesToUnlock;
    /// <summary>
    /// Horizontal gap between cards, in the content's local units.
    /// </summary>
    public float                        Padding                 = 40.0f;
    /// <summary>
    /// Card width, read from the prefab's RectTransform on each add; MachineScroll also uses it.
    /// </summary>
    float                               PrefabSize;

    /// <summary>
    /// Card added most recently, which SetMachineNavigation links to the next card.
    /// </summary>
    GameObject                          previous;
    GameObject                          first;

    /// <summary>
    /// Normalized horizontal scroll position, from 0 to 1, that ScrollToTarget eases toward.
    /// </summary>
    float                               ScrollTarget = 0.0f;

    // Start is called before the first frame update
    void Start()
    {
        AddMachines();
    }

    private void OnEnable()
    {
        // Each visit starts in directional-input mode, and the unlock counter label is refreshed.
        GlobalVars.Instance.LastInputTouch = false;
        ShowMachinesToUnlock(GlobalVars.Instance.Player.MachinesToUnlock);
    }

    // Update is called once per frame
    void Update()
    {


        if (MenuSystem.GetMenuState() == MenuController.MenuStates.MainMenu)
        {
            // A mouse or touch press puts the menu into touch mode.
            if (Input.GetMouseButtonDown(0))
            {
                GlobalVars.Instance.LastInputTouch = true;
            }
            
            if(GlobalVars.Instance.LastInputTouch)
            {
                // The first arrow, stick or D-pad press after touch input leaves touch mode,
                // clears card highlights and returns focus to the last selected button.
                if (Input.GetKeyDown(KeyCode.LeftArrow) ||
                    Input.GetKeyDown(KeyCode.RightArrow) ||
                    Input.GetKeyDown(KeyCode.DownArrow) ||
                    InControl.InputManager.ActiveDevice.LeftStick.WasPressed ||
                    InControl.InputManager.ActiveDevice.DPad.WasPressed)
                {
                    GlobalVars.Instance.LastInputTouch = false;
                    DeselectMachines();
                    ButtonSelectorController.Instance.SelectLastButton();
                }
            }
        }
        
        // Auto-scrolling runs only in directional mode; in touch mode the scroll view is left to
        // the user.
        if(!GlobalVars.Instance.LastInputTouch)
        {
            ScrollToTarget();
        }
    }

    void DeselectMachines()
    {
        for (int i = 0; i < MachinePrefabs.Count; i++)
        {
            // Destroyed cards compare equal to null in Unity and are skipped.
            if (MachinePrefabs[i] != null)
                MachinePrefabs[i].GetComponent<Button>().OnDeselect(null);
        }
    }

    void AddMachines()
    {
        // On a rebuild, old cards are destroyed and the list is emptied, so IDs start again at 0.
        if(MachinePrefabs == null)
        {
            MachinePrefabs = new List<GameObject>();
        }
        else
        {
            for(int i = 0; i < MachinePrefabs.Count;i++)
                Destroy(MachinePrefabs[i]);
            MachinePrefabs.Clear();
        }
        for (int i = 0; i < MachinesObject.MachinesData.Length; i++)
        {
            SlotMachineData dat = MachinesObject.MachinesData[i];
            dat.LoadCSVData();

            // A machine is playable if the player unlocked its index or either debug flag is set;
            // the result is written into the shared data, which OnMachineClicked reads.
            if(GlobalVars.Instance.Player.UnlockedMachines.Contains(i) || GlobalVars.Instance.DEBUG || GlobalVars.Instance.SHOWALL)
            {
                dat.IsUnlocked = true;
            }
            else
            {
                dat.IsUnlocked = false;
            }

            AddPrefabToMachines(i, dat.ThemeName, dat.ThemeIcon, dat.MinBet, dat.MaxBet, dat.Special1, dat.Special2, dat.IsUnlocked );
        }
    }

    void AddPrefabToMachines(int index, string title, Sprite icon, int minBet, int maxBet, string special1, string special2, bool unlocked)
    {
        GameObject machinePrefab = Instantiate(MachinePrefab);
        machinePrefab.transform.SetParent(ScrollViewContent.transform, false);

        machinePrefab.GetComponent<MachinePrefabController>().SetPrefabData(title, icon, minBet, maxBet, special1, special2, unlocked);

        // The content width is recomputed for every card as PrefabSize + machineCount ×
        // (PrefabSize + Padding); with 200-wide cards, 40 padding and 5 machines that is 200 + 5 ×
        // 240 = 1400.
        PrefabSize = machinePrefab.GetComponent<RectTransform>().sizeDelta.x;


        //make room for correct number of items
        ScrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(PrefabSize + MachinesObject.MachinesData.Length * (PrefabSize + Padding), ScrollViewContent.GetComponent<RectTransform>().sizeDelta.y);


        // Cards sit one step apart, starting one card width in; with the numbers above, x is 200,
        // 440 and 680 for IDs 0, 1 and 2.
        machinePrefab.GetComponent<RectTransform>().localPosition = new Vector3(PrefabSize + MachinePrefabs.Count * (PrefabSize + Padding), 0.0f, 0.0f);
        // The ID equals the card's index in MachinePrefabs, which matches the data index because
        // machines are added in array order.
        machinePrefab.GetComponent<MachinePrefabController>().ID = MachinePrefabs.Count;
        machinePrefab.GetComponent<MachinePrefabController>().MachineController = this;

       

        MachinePrefabs.Add(machinePrefab);
        // Navigation links are wired only on Fire TV builds.
        if(GlobalVars.Instance.FIRETV)
            SetMachineNavigation(index, machinePrefab);
       
    }

    public void OnMachineClicked(int id)
    {
        // An unlocked machine opens directly, and the player's chip count is stored as SavedScore
        // on entry.
        if (MachinesObject.MachinesData[id].IsUnlocked)
        {
            AudioManager.Instance.PlayButtonPress();
            MenuSystem.GotoSlotMachine(id);
            //analytics
            GoogleAnalyticsController.reportThemeSelectedEvent(id);
            GlobalVars.Instance.SavedScore = GlobalVars.Instance.Player.Chips;

        }
        else
        {
            // A locked machine is unlocked only by spending one unlock credit; with none left, the
            // click plays a fail sound.
            if ((GlobalVars.Instance.Player.MachinesToUnlock) > 0)
            {
                MachinesObject.MachinesData[id].IsUnlocked = true;
                MachinePrefabs[id].GetComponent<MachinePrefabController>().UnlockMachine();
                GlobalVars.Instance.Player.MachinesToUnlock--;
                GlobalVars.Instance.Player.UnlockedMachines.Add(id);
                ShowMachinesToUnlock((int)GlobalVars.Instance.Player.MachinesToUnlock);

                // The unlock is saved right away, after the credit count and unlocked list are
                // updated.
                GlobalVars.Instance.SaveData();
                AudioManager.Instance.PlaySFXOneShot(10);
                //analytics tracking
                GoogleAnalyticsController.reportThemeUnlockedEvent(id);

                // A promo sale follows the unlock when the machine promo is switched on.
                if (GlobalVars.Instance.PromoMachine.PromoOn == 1)
                {
                    GlobalVars.Instance.CurrentPromo = GlobalVars.PromoType.SelectMachine;
                    MenuSystem.ShowPromoMachineSale();
                }
            }
            else
                AudioManager.Instance.PlayButtonFail();

        }
    }

    void ShowMachinesToUnlock(int num)
    {
        // The label is hidden when no credits remain or when the player's unlocked list is already
        // as long as the machine list.
        if (num <= 0 || GlobalVars.Instance.Player.UnlockedMachines.Count >= MachinesObject.MachinesData.Length)
        {
            MachinesToUnlock.SetActive(false);
        }
        else
        {
            MachinesToUnlock.SetActive(true);
            // Every uppercase X in the localized text becomes the count, and each <br> becomes a
            // line break.
            MachinesToUnlock.GetComponent<Text>().text = LanguageManager.Instance.GetTextByKey("UNLOCK_MACHINE").Replace("X", num.ToString()).Replace("<br>", "\n");
        }
    }

    void SetMachineNavigation(int index, GameObject target)
    {
        Navigation nav;
        // The first card becomes the selector's machine button and takes focus; each later card is
        // linked both ways to the one before it, forming a left/right chain.
        if(index == 0)
        {
            previous = target;
            
            Button b = previous.GetComponent<Button>();
            nav = b.navigation;
            b.navigation = nav;
            ButtonSelectorController.Instance.SetMachineSelectButton(previous);
            ButtonSelectorController.Instance.SelectMachineButton();
            first = target;
        }
        else
        {
            //select last item's button
            Button b = previous.GetComponent<Button>();
            //select new item's button
            Button b1 = target.GetComponent<Button>();
            //last machine
            nav = b.navigation;
            nav.selectOnRight = b1;
            b.navigation = nav;
            //this machine
            nav = b1.navigation;
            nav.selectOnLeft = b;
            b1.navigation = nav;

            //set new previous to last machine
            previous = target;
        }
    }

    /// <summary>
    /// Points Up navigation from the More Games and Store buttons at the given card.
    /// </summary>
    void SetBottomButtonNavigation(GameObject target)
    {
        
        Button targetButton = target.GetComponent<Button>();
        Navigation nav;
        nav = MoreGamesButton.navigation;
        nav.selectOnUp = targetButton;
        MoreGamesButton.navigation = nav;
        nav = StoreButton.navigation;
        nav.selectOnUp = targetButton;
        StoreButton.navigation = nav;
    }

    /// <summary>
    /// Treats localPosX as an offset from the content's center, converts it to a 0 to 1 ratio, and
    /// pushes it by up to half a card width toward the nearer edge. Example: width 1400 and x 440
    /// give 1140, a ratio of 0.814, plus 200 × 0.314 ≈ 63, so the target is 1203 / 1400 ≈ 0.86.
    /// </summary>
    public void MachineScroll(GameObject target, float localPosX)
    {
        float contentWidth = ScrollViewContent.GetComponent<RectTransform>().sizeDelta.x;
        float realPosition = localPosX + contentWidth / 2;
        float newPos = realPosition / contentWidth;
        realPosition += PrefabSize * (newPos - 0.5f);
        ScrollTarget = realPosition / contentWidth;
        
        
        //clamp it between 0 and 1
        if (ScrollTarget < 0)
            ScrollTarget = 0;
        if (ScrollTarget > 1)
            ScrollTarget = 1;
    }

    void ScrollToTarget()
    {
        // Each frame closes 20% of the remaining gap, so the view eases into place without
        // overshooting.
        if(GlobalVars.Instance.FIRETV)
            ScrollView.horizontalNormalizedPosition = Mathf.Lerp(ScrollView.horizontalNormalizedPosition, ScrollTarget, 0.2f);
    }
}
