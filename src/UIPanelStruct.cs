/*
 * Serializable pair of a PanelType and a PanelLayerType.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UIPanelStruct
{
    public PanelType panelType;
    public PanelLayerType layerType;
}
