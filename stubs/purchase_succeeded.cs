// Stand-in for the billing result: nothing is ever bought here, so ads stay on. Only a test's own
// line may set it false.
public class purchase_succeeded
{
	public static bool should_show_ads = true;
}
