/*
 * Runs the level ladder, shown as a modal: recycled LadderSection rows that always show
 * consecutive levels from bottomLevel up, shifted by a float offset. UpdateOffsets is the one
 * scroll path, used by touch, auto-scroll and the buttons. It wraps offset into one section height
 * by moving bottomLevel and relabelling the rows. Choosing a row switches level, closes the
 * ladder, or buys a skip to a locked level, which completes in SkipBought. An explanation panel
 * can overlay the ladder and blocks scrolling while it is up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LadderScreen : MonoBehaviour {

    public ModalManager modalManager;
    public GameObject sectionPrefab;
    public Vector2 sectionSize;
    public float cloudMoveMultiplier;
    public StoreManager storeManager;
    public Button upButton;
    public Button downButton;
    public LadderControl control;
    public ExplainController explain;

    int bottomLevel = 1;

    float offset;
    List<LadderSection> sections;
    float myHeight;
    bool uiWasActive;

    /// <summary>
    /// Kept between LevelChosen and the purchase callback.
    /// </summary>
    int skipTargetLevel;

    void OnEnable()
    {
        // The screen listens for skip purchases only while enabled.
        ExternalServices.Products.LevelSkip.OnBuy += SkipBought;
    }

    void OnDisable()
    {
        ExternalServices.Products.LevelSkip.OnBuy -= SkipBought;
    }

    /// <summary>
    /// Does nothing if a modal is already open. Otherwise it hides the game view and other screens,
    /// remembers whether the game view was on so Close can restore it, and centers the ladder on
    /// the current level. With 12 sections at level 40, the bottom row is level 34.
    /// </summary>
    public void Open()
    {
        if ( modalManager.IsModal() )
        {
            return;
        }

        uiWasActive = MainMenuManager.ToggleGameDisplay( false );
        MainMenuManager.ToggleScreens( false );

        modalManager.ShowModal( gameObject, ( ModalResult res ) =>
        {
            Close( true );
        } );

        // Rows are created on the first open only and reused afterwards.
        if ( sections == null )
        {
            InitSections();
        }

        bottomLevel = System.Math.Max( 1, MainMenuManager.GetCurrentLevel() - sections.Count / 2 );

        UpdateLevels( true );
        UpdateButtonsState();
        explain.Reset();
    }

    /// <summary>
    /// LevelChosen and SkipBought pass false because a level switch follows, so the old game view
    /// isn't shown again first.
    /// </summary>
    public void Close( bool restoreGame )
    {
        if ( uiWasActive && restoreGame )
        {
            MainMenuManager.ToggleGameDisplay( true );
		}
        MainMenuManager.ToggleScreens( true );

        modalManager.CloseModal();
    }

    private void InitSections()
    {
        sections = new List<LadderSection>();
        myHeight = GetComponent<RectTransform>().rect.height;
        // Rows start half a section below the bottom and continue until a full section past the
        // top, so the column stays covered while offset shifts it by up to a section either way.
        for ( float y = -sectionSize.y/2; y < myHeight + sectionSize.y; y += sectionSize.y )
        {
            LadderSection section = Instantiate( sectionPrefab, transform ).GetComponent<LadderSection>();
            section.screen = this;
            section.InitPositionAndSize( new Vector2( 0, y ), sectionSize );
            sections.Add( section );
        }
        UpdateLevels( true );
        // Starting at one full section of offset matches the clamp that UpdateOffsets applies at
        // level 1.
        UpdateOffsets( sectionSize.y, false );
    }

    public void UpdateOffsets( float delta, bool moveClouds = true )
    {
        // At level 1 the offset can't grow past one section height. With offset 80, delta 50 and
        // section 100, the delta is cut to 20.
        if ( ( delta > 0 ) && ( offset + delta > sectionSize.y ) && ( bottomLevel == 1 ))
        {
            delta = sectionSize.y - offset;
        }
        offset += delta;
        if(moveClouds)
        {
            MainMenuManager.ScrollBackground( new Vector2( 0, ( delta / myHeight ) * cloudMoveMultiplier ) );
        }
        bool forceUpdate = false;
        // Each full section beyond the limits shifts bottomLevel by one and removes a section from
        // offset, and rows are relabelled only when that happens.
        while(offset > sectionSize.y)
        {
            if(bottomLevel > 1)
            {
                bottomLevel--;
                offset -= sectionSize.y;
                forceUpdate = true;
            }
            else
            {
                offset = sectionSize.y;
            }
        }
        while (offset < -sectionSize.y)
        {
            bottomLevel++;
            offset += sectionSize.y;
            forceUpdate = true;
        }
        
        if(forceUpdate)
        {
            UpdateLevels( false );
        }

        UpdateButtonsState();

        foreach ( LadderSection section in sections )
        {
            section.SetOffset( offset );
        }
    }

    private void UpdateLevels( bool force )
    {
        int currentLevel = bottomLevel;
        foreach ( LadderSection section in sections )
        {
            section.SetLevel( currentLevel++, force );
        }
    }

    /// <summary>
    /// Choosing the current level just closes the ladder. Any level up to one past the highest
    /// reached switches to it. A higher level is kept as the skip target and its purchase starts.
    /// </summary>
    public void LevelChosen( int level )
    {
        if ( level == MainMenuManager.GetCurrentLevel() )
        {
            Close( true );
        }
        else if ( level <= MainMenuManager.GetMaxLevel() + 1 )
        {
            Close( false );
            MainMenuManager.SwitchToLevel( level );
        }
        else
        {
            skipTargetLevel = level;
            storeManager.StartPurchase( ExternalServices.Products.LevelSkip );
        }
    }

    /// <summary>
    /// Runs on a level-skip purchase and jumps to skipTargetLevel, the locked level that was chosen.
    /// </summary>
    public void SkipBought()
    {
        Close( false );
        MainMenuManager.SwitchToLevel( skipTargetLevel );
    }

    private void ScrollTo(int targetLevel)
    {
        // The distance that brings the target row's center to mid-screen.
        float scrollDelta = ( ( ( bottomLevel - targetLevel ) + 0.5f ) * sectionSize.y - offset + myHeight/2 );
        // Beyond five sections, the excess is jumped at once and only the last five sections are
        // animated.
        if ( Mathf.Abs( scrollDelta ) > sectionSize.y * 5 )
        {
            float extra = scrollDelta - Mathf.Sign( scrollDelta ) * sectionSize.y * 5f;
            scrollDelta = Mathf.Sign( scrollDelta ) * sectionSize.y * 5f;
            UpdateOffsets( extra );
        }
        control.StartAutoScroll( scrollDelta );
    }

    public void ButtonUpClicked()
    {
        if ( !CheckBlockInput() )
        {
            return;
        }
        // level is two above the middle row, and the target is the next multiple of 50 above it:
        // 73 in the middle gives 75, which gives 100.
        int level = bottomLevel + sections.Count / 2 + 2;
        ScrollTo( ( ( level / 50 ) + 1 ) * 50 );
    }

    public void ButtonDownClicked()
    {
        if ( !CheckBlockInput() )
        {
            return;
        }
        int level = bottomLevel + sections.Count / 2 + 2;
        // The centered level is two below level, and the target is the last multiple of 50 under
        // it: 73 centered gives 50, and 50 centered gives 0.
        ScrollTo( ( ( level - 3 ) / 50 ) * 50 );
    }

    private void UpdateButtonsState()
    {
        downButton.interactable = ( bottomLevel > 1 );
    }

    public void OpenExplanation(float y, Explanation key)
    {
        control.StopScrollActions();
        // The panel may reach up to 80 below the ladder's top.
        explain.MaxY = myHeight - 80;
        // When the panel had to be lowered to fit, the ladder auto-scrolls by the negative of that
        // shift.
        float offset = explain.Show( y, key );
        if ( offset > 0 )
        {
            control.StartAutoScroll( -offset );
        }
    }

    public void CloseExplanation()
    {
        explain.Hide();
    }

    /// <summary>
    /// Returns whether scrolling may go ahead. It returns false while the explanation is opening,
    /// open or closing, and a fully open explanation is also told to hide.
    /// </summary>
    public bool CheckBlockInput()
    {
        if ( explain.IsBlockingInput() )
        {
            if ( explain.IsVisible() )
            {
                explain.Hide();
            }
            return false;
        }
        return true;
    }
}
