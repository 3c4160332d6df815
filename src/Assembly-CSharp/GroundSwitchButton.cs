using System.Collections.Generic;
using UnityEngine;
using MLAPI;
using MLAPI.NetworkedVar;

//Script for the Ground Switch Button, extends NetworkedBehaviour.
//It has to play nice with the editor (ExecuteInEditMode).
[ExecuteInEditMode]
public class GroundSwitchButton : NetworkedBehaviour
{
    /// <summary>
    /// Values map in declaration order to indexes 0 to 4 of onSprites and offSprites.
    /// </summary>
    public enum SkinType
    {
        Pink,
        Red,
        Orange,
        Green,
        Blue
    }

    //The renderer for the switch when on.
    public SpriteRenderer mSwitchOnSprite;

    //The renderer for the switch when off.
    public SpriteRenderer mSwitchOffSprite;

    /// <summary>
    /// Both arrays need at least five entries, one per SkinType, in the enum's order.
    /// </summary>
    public Sprite[] onSprites;
    public Sprite[] offSprites;

    //A list of Doors that this switch triggers
    public List<Door> mDoors;

    //Synced version of SkinType.
    private NetworkedVar<SkinType> networkSkinType = new NetworkedVar<SkinType>(SkinType.Pink);

    //Current selection for the skin type, visible in the editor for designing purposes.
    public SkinType skinType;

    //Local version of last selected skin type.
    private SkinType localSkinType;

    //Synced version of triggered state.
    private NetworkedVarBool mOnOffStatus = new NetworkedVarBool(new NetworkedVarSettings { WritePermission = NetworkedVarPermission.Everyone }, false);

    //Local version of triggered state.
    private bool localOnOffStatus;

    public bool mIsPlayerOnSwitch;

    private soundController soundController;

    //On start, the host shares the selected skin type and spawns the switch.
    void Start()
    {
        // ExecuteInEditMode also runs Start in the editor; network spawn and sound lookup apply
        // only in play mode.
        if (!Application.isPlaying)
            return;

        if (IsHost)
        {
            // Only the host writes the skin, so clients display the host's choice.
            networkSkinType.Value = skinType;

            GetComponent<NetworkedObject>().Spawn();
            }
        soundController = GameObject.Find("SoundManager").GetComponent<soundController>();
        UpdateSprite(false);
    }

    void Update()
    {
        if (!Application.isPlaying)
        {
            // In the editor, redraw whenever the inspector skin changes, without sound.
            if (localSkinType != skinType)
            {
                localSkinType = skinType;
                UpdateSprite(false);
            }
            return;
        }

        if (localSkinType != networkSkinType.Value)
        {
            localSkinType = networkSkinType.Value;
            UpdateSprite(true);
        }

        // Picks up toggles made by any peer, since everyone may write mOnOffStatus.
        if (localOnOffStatus != mOnOffStatus.Value)
        {
            localOnOffStatus = mOnOffStatus.Value;
            UpdateSprite(true);
        }
    }

    private void UpdateSprite(bool playSound)
    {
        // The on/off sprites follow the synced value, while the skin follows localSkinType.
        if (mOnOffStatus.Value)
        {
            if (playSound && soundController != null)
                soundController.buttonOn(this);
            mSwitchOnSprite.gameObject.SetActive(true);
            mSwitchOffSprite.gameObject.SetActive(false);
        }
        else
        {
            if (playSound && soundController != null)
                soundController.buttonOff(this);
            mSwitchOnSprite.gameObject.SetActive(false);
            mSwitchOffSprite.gameObject.SetActive(true);
        }
        int i = 0;
        switch (localSkinType)
        {
            case SkinType.Pink:
                i = 0;
                    break;
            case SkinType.Red:
                i = 1;
                break;
            case SkinType.Orange:
                i = 2;
                break;
            case SkinType.Green:
                i = 3;
                break;
            case SkinType.Blue:
                i = 4;
                break;
        }
        mSwitchOnSprite.sprite = onSprites[i];
        mSwitchOffSprite.sprite = offSprites[i];
    }

    //Triggers the switch and switch all doors associated with it.
    private void TriggerSwitch()
    {
        // Flipping rather than setting means each entry toggles the switch and every linked door.
        mOnOffStatus.Value = !mOnOffStatus.Value;
        UpdateSprite(true);

        foreach (Door door in mDoors)
        {
            door.OnSwitchTrigger();
        }
    }

    //Handles player entering this switch.
    public void EnterSwitch()
    {
        // Repeated entries are ignored until ExitSwitch, so standing on the switch toggles it
        // once.
        if(mIsPlayerOnSwitch)
            return;

        mIsPlayerOnSwitch = true;
        TriggerSwitch();
    }

    //Handles player exiting this switch.
    public void ExitSwitch()
    {
        mIsPlayerOnSwitch = false;
    }
}
