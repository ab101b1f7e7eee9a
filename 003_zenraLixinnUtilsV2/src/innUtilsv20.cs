/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
public delegate void KeyCreateCompletedEventHandler(object sender, KeyCreateCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
public delegate void PlaceXmlinQueueCompletedEventHandler(object sender, PlaceXmlinQueueCompletedEventArgs e);

namespace zenraLix.innUtilsV2
{
    public interface IGDS
    {
        int CreateNewReservation(GDSBase gDSEntityObj);
    }
}
