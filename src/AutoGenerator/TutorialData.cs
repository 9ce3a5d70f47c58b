using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    /// <summary>
    /// One node of the newbie tutorial. Nodes with the same EventID form one event, run in NodeID
    /// order: the first node's TriggerCondition starts the event, the later ones (PrevNodeFinish)
    /// follow when the node before finishes. Position is the click marker's "x,y" when no target
    /// gives one; DefinePosition the tip's local "x,y" (empty keeps the prefab's place).
    /// </summary>
    public class TutorialData : RecordBase
    {
        public int EventID = 0;
        public int NodeID = 0;
        public NodeTriggerCondition TriggerCondition;
        public NodeCheckTarget CheckTarget;
        public NodeAnimationType AnimationType;
        public string LabelText;
        public string TipText;
        public string Position;
        public string DefinePosition;
        public TipMMPosition MMPosition;

        public TutorialData()
        {
        }

        /// <summary>
        /// Fields must be read in the same order they were written; enums are stored as ints.
        /// </summary>
        public override void Read(DataSerializer source)
        {
            source.Read(out this.EventID);
            source.Read(out this.NodeID);
            int TriggerCondition_Temp;
            source.Read(out TriggerCondition_Temp);
            TriggerCondition = (NodeTriggerCondition)TriggerCondition_Temp;
            int CheckTarget_Temp;
            source.Read(out CheckTarget_Temp);
            CheckTarget = (NodeCheckTarget)CheckTarget_Temp;
            int AnimationType_Temp;
            source.Read(out AnimationType_Temp);
            AnimationType = (NodeAnimationType)AnimationType_Temp;
            source.Read(out this.LabelText);
            source.Read(out this.TipText);
            source.Read(out this.Position);
            source.Read(out this.DefinePosition);
            int MMPosition_Temp;
            source.Read(out MMPosition_Temp);
            MMPosition = (TipMMPosition)MMPosition_Temp;
        }
    }
}
