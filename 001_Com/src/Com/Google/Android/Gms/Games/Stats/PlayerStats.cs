namespace Com.Google.Android.Gms.Games.Stats {
/// <summary>
/// <para>Interface representing a set of stats for a given player, in relation to all other players. Note that all percentile predictions will be represented as a float between 0.0 (fewest) and 100.0 (most). Likelihood estimates will be represented as a float between 0.0 (impossible) and 100.0 (certain). </para>
/// </summary>
/// <java-name>
/// com/google/android/gms/games/stats/PlayerStats
/// </java-name>
public interface PlayerStats {
/// <summary>
/// <para>Get the average amount of time spent in-game, in minutes.</para>
/// </summary>
/// <returns>
/// <para>average session length</para>
/// </returns>
/// <java-name>
/// getAverageSessionLength
/// </java-name>
float getAverageSessionLength();

/// <summary>
/// <para>Get the probability that a player stops playing the game for at least 1 day in the next 14 days.</para>
/// </summary>
/// <returns>
/// <para>churn probability</para>
/// </returns>
/// <java-name>
/// getChurnProbability
/// </java-name>
float getChurnProbability();

/// <summary>
/// <para>If available, return the number of days since the last play session.</para>
/// </summary>
/// <returns>
/// <para>days since last play</para>
/// </returns>
/// <java-name>
/// getDaysSinceLastPlayed
/// </java-name>
int getDaysSinceLastPlayed();

/// <summary>
/// <para>Get the total number of purchases for which there is record of having been a purchase.</para>
/// </summary>
/// <returns>
/// <para>number of purchases</para>
/// </returns>
/// <java-name>
/// getNumberOfPurchases
/// </java-name>
int getNumberOfPurchases();

/// <summary>
/// <para>Get the total number of sessions for which there is record of having been played.</para>
/// </summary>
/// <returns>
/// <para>number of sessions</para>
/// </returns>
/// <java-name>
/// getNumberOfSessions
/// </java-name>
int getNumberOfSessions();

/// <summary>
/// <para>Get the percentile corresponding to when the player's number of session and session length in the next 28 days.</para>
/// </summary>
/// <returns>
/// <para>session percentile</para>
/// </returns>
/// <java-name>
/// getSessionPercentile
/// </java-name>
float getSessionPercentile();

/// <summary>
/// <para>Get the percentile corresponding to when the player's in-app purchase spend for the next 28 days.</para>
/// </summary>
/// <returns>
/// <para>spend percentile</para>
/// </returns>
/// <java-name>
/// getSpendPercentile
/// </java-name>
float getSpendPercentile();

/// <summary>
/// <para>Get the probability the player will start spending money on in-app purchases within the next 28 days.</para>
/// </summary>
/// <returns>
/// <para>spend probability</para>
/// </returns>
/// <java-name>
/// getSpendProbability
/// </java-name>
float getSpendProbability();

/// <summary>
/// <para>Get the probability the player will be a high spender.<br></br>
/// A high spender is defined as a player with the following conditions: Monthly repeat buyer : top 30 percentile for spending over 3$/month Infrequent Buyer : top 20 percentile for spending over 1$ /month</para>
/// </summary>
/// <returns>
/// <para>high spender probability</para>
/// </returns>
/// <java-name>
/// getHighSpenderProbability
/// </java-name>
float getHighSpenderProbability();

/// <summary>
/// <para>Get the predicted total purchases in USD micros for the next 28 days.</para>
/// </summary>
/// <returns>
/// <para>total spend next 28 days</para>
/// </returns>
/// <java-name>
/// getTotalSpendNext28Days
/// </java-name>
float getTotalSpendNext28Days();

}
}
