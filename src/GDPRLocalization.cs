/*
 * Supplies the consent panel texts for five languages in one static table that GDPRManager reads
 * by two-letter key.
 */
using System.Collections.Generic;

public class GDPRLocalization
{
	/// <summary>
	/// Keys are EN, DE, FR, IT and ES, and ShowPanel only ever looks up these keys. The Dictionary
	/// indexer throws KeyNotFoundException for any other key, so a new language needs both an entry
	/// here and a branch in ShowPanel. Each description ends with a line break and a lead-in to the
	/// policy link, whose label is the third constructor argument.
	/// </summary>
	public static Dictionary<string, GDPRLanguage> Localization = new Dictionary<string, GDPRLanguage>
	{
		{
			"EN",
			new GDPRLanguage("Important Policy Updates", "We have updated our privacy policy and terms of service to be in compliance with EU’s General Data Protection Regulation (GDPR).\nMore information may be found here:", "Privacy Policy and terms", "By clicking OK, you confirm that you acknowledge and accept this policy.")
		},
		{
			"DE",
			new GDPRLanguage("Wichtige Aktualisierungen der Richtlinien", "Wir haben unsere Datenschutzrichtlinien und Nutzungsbedingungen aktualisiert, damit sie der EU-Datenschutz-Grundverordnung (DSGVO) entsprechen." + "\n" + "Mehr Informationen dazu hier:", "Datenschutzrichtlinien und Geschäftsbedingungen", "Durch das Anklicken von OK bestätigen Sie, dass Sie diese Richtlinien anerkennen und akzeptieren.")
		},
		{
			"FR",
			new GDPRLanguage("Importante mise à jour de la politique de confidentialité", "Nous avons mis à jour notre politique de confidentialité et nos conditions de service pour être en conformité avec le règlement général sur la protection des données de l'UE (GDPR)." + "\n" + "Vous trouverez plus d'informations ici:", "Politique de confidentialité et conditions", "En cliquant OK, vous reconnaissez avoir pris connaissance et accepter sans réserve cette politique de confidentialité")
		},
		{
			"IT",
			new GDPRLanguage("Aggiornamenti importanti della Policy", "Abbiamo aggiornato la nostra policy sulla privacy e le nostre condizioni, in conformità con il Regolamento generale sulla protezione dei dati (GDPR)." + "\n" + "Per maggiori informazioni, consulta questa pagina:", "Informativa sulla privacy e termini", "Cliccando su OK, confermi di aver preso visione e accettato la nostra policy.")
		},
		{
			"ES",
			new GDPRLanguage("Importantes actualizaciones de nuestra política", "Hemos actualizado nuestra política y nuestras condiciones de servicio, para asegurar el cumplimiento de las leyes de protección de datos (RGPD)." + "\n" + "Más información en:", "Política de privacidad y condiciones de servicio", "Al hacer clic en OK aceptas las condiciones.")
		}
	};
}
