/*
 * Holds the current button type and advertising type on a Singleton-derived component, and each
 * setter simply overwrites its field with the given value.
 */
using UnityEngine;
using System;

public class ButtonManager : Singleton<ButtonManager>
{

    public ButtonType m_BtnType;

    public AdvertisingType m_AdsType;

    public void TypeAdChange(AdvertisingType Type)
    {
        m_AdsType = Type;
    }

    public void TypeButtonChange(ButtonType Type)
    {
        m_BtnType = Type;
    }



}
