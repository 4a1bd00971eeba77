/*
 * Declares SmartBeatIOSBinding with no members.
 */
using UnityEngine;

namespace SmartBeat
{
  public class SmartBeatIOSBinding {
  }
}
