namespace CyneRa.AwnClient
{
    public delegate void AwnClientUpdateEventHandler(object sender, AwnClientUpdateEventArgs e);

    public delegate void AwnClientDeleteEventHandler(object sender, AwnClientDeleteEventArgs e);

    public delegate void AwnClientMessageEventHandler(object sender, AwnClientMessageEventArgs e);

    public delegate void AwnClientQueryEventHandler(object sender, AwnClientQueryEventArgs e);
}
