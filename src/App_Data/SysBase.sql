create table Users (UserName text primary key, Psd text not null);
