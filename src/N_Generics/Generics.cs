namespace N_Generics
{
    //---------------------------------------------------------------
    //v----- mit Parameter sender ---------                        v
    public delegate void SenderString_Delegate(object sender, string e);
    //---------------------------------------------------------------
    //v----- ohne Parameter sender --------                        v
    public delegate void String_Delegate(string strText);
    //---------------------------------------------------------------

}
