using Assets.Kp.Base;

// The distributor service: requests go out under tag 408, replies come back under tag 407.
public class Distributor : JsonServiceClient
{
	private static Distributor instance;

	public static Distributor GetInstance ()
	{
		if (instance == null) {
			instance = new Distributor ();
		}
		return instance;
	}

	protected override int getMessageTag ()
	{
		return 408;
	}
}
