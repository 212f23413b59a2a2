/*
 * Empty singleton component; it adds no members of its own.
 */
using Studio;

public class EditoThemeTester : StudioSingletonSafe<EditoThemeTester>
{
}
