/*
 * Unity component whose single field links its GameObject to a DoubleFaceAttachment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoubleFaceAttachmentData : MonoBehaviour
{
    public GaiaDrawingEnginee.Attachment.DoubleFaceAttachment myDoubleFaceAttachment;
}
