using Spine.Unity;
public class ParticleDefined {

	//Particle name define for swords
	public static string ATTACK1_PARTICLE;
	public static string ATTACK2_PARTICLE;
	public static string ATTACK3_PARTICLE;
}
