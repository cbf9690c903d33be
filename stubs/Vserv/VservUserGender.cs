// Stands in for the Vserv ad plug-in's VservUserGender (named as a field type only).
public enum VservUserGender
{
}
