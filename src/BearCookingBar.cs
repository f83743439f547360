/*
 * The grumpy bear's cooking progress in mini mode, drawn as a bar.
 */
public class BearCookingBar : HPBar
{
}
