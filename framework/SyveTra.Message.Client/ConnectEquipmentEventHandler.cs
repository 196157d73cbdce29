namespace SyveTra.Message.Client
{
    public delegate void ConnectEquipmentEventHandler(object sender, ConnectEquipmentEventArgs e);
}
