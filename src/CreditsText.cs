/// <summary>
/// Holds the credits as one static string, laid out with newlines and tab indents.
/// CreditsController writes this string into its scrolling text component at start.
/// </summary>
public static class CreditsText
{
    public static string CREDITS_TEXT = "Project director – Daniel Harcourt\nLead designer – Daniel Harcourt\nDesigner - Oliver Brandt\nLead writer – Daniel Harcourt\nLead programmer – Thomas Wendel\nProducer – Daniel Harcourt\nAnimation – Daniel Harcourt\n\nMusic\n\nKevin MacLeod\n\tFloating Cities\n\nFreesound.org\n\tsndartist1__nuclear-winter\n\tsndartist1__space orc atmo 2\n\tsndartist2__technology ambience\n\tsndartist3__space atmosphere\n\n\nTesters\nDaniel Harcourt\nPeter Lanning\nMartin Aldous\nSimon Feld\nAdrian Moss\nClara Venn\nLucas Berg\nHenry Quill\nEmma Wendel\n\n\nBRAVEBEX Games Senior Director - Daniel Harcourt\n\n\nSpecial thanks\nVictor Hale\n";
}
