/*
 * Declares an empty singleton component with no members of its own.
 */
using UnityEngine;
using UnityEngine.Events;

using SA.Common.Pattern;
using Studio;
using Studio.Studios;

namespace Studio.Studios
{
    public class StudiosCloud : StudioSingleton<StudiosCloud>
    {

    }
}
